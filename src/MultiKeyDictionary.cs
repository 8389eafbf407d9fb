using System.Collections.Generic;

/// <summary>
/// A dictionary of dictionaries keyed by two keys.
/// </summary>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>> {

	public Dictionary<T2, T3> this[T1 key] {
		// Reading a missing outer key adds an empty inner dictionary, so this[a][b] = v works
		// without setup.
		get {
			if (!ContainsKey(key))
				Add(key, new Dictionary<T2, T3>());
			Dictionary<T2, T3> dictionary;
			TryGetValue(key, out dictionary);
			return dictionary;
		}
	}

	/// <summary>
	/// Unlike the indexer, this check never adds entries.
	/// </summary>
	public bool ContainsKey(T1 key1, T2 key2) {
		Dictionary<T2, T3> dictionary;
		TryGetValue(key1, out dictionary);
		if (dictionary == null)
			return false;
		return dictionary.ContainsKey(key2);
	}

}
