// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T> holding the
// listeners that scripts add in code. Invoke calls them in the order they were added. Listeners added in
// code are not copied by Instantiate (as in Unity, where only editor-set calls are serialized).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase : IRemappable
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() => listeners.Clear();
        object IRemappable.CloneWith(Func<object, object> remap) => Activator.CreateInstance(GetType());
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var d in listeners.ToArray()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}
