using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// Shows one line per active power-up with its remaining seconds, rebuilt from scratch every frame.
/// </summary>
public class PowerUpActivatedTextBehaviour : MonoBehaviour
{
	public static PowerUpActivatedTextBehaviour instance;

	List<PowerUpActivatedInfo> actualActivatedInfo;
	public 	Text parentText;
	public  Text childText;
	Dictionary<int, string> stringsByKey;
	Dictionary<int, float> secondsByKey;
	int lastKey;

	List<int> DirtyIDS;

	void Awake()
	{
		// Last Awake wins, so with two instances in the scene AddText goes to whichever woke last.
		instance = this;
		actualActivatedInfo = new List<PowerUpActivatedInfo>();
		stringsByKey = new Dictionary<int, string>();
		secondsByKey = new Dictionary<int, float>();
		DirtyIDS = new List<int>();
	}


	void Update()
	{
		ClearTextUI();

		// Iterates over a copy of the keys because the loop assigns into secondsByKey, which
		// cannot happen while enumerating the live collection.
		List<int> keyList = new List<int>(stringsByKey.Keys);
		foreach(int key in keyList)
		{
			//decreasing time
			secondsByKey[key] -= Time.deltaTime;

			// An entry at exactly zero is dropped that frame and never shown as 0.00.
			if(secondsByKey[key] <= 0f)
			{
				//mark the key for be erased
				MarkDirtyID(key);
			}
			else{
				//add to text text the time remain of the power up
				AddTextToTextUI(stringsByKey[key], secondsByKey[key]);
			}
		}


		//delete a time the ID dirty
		foreach(int dirtyID in DirtyIDS)
		{
			// Guards against an id queued twice, e.g. a MarkDirtyID call from outside for a key
			// this loop also expired.
			if(stringsByKey.ContainsKey(dirtyID))
			{
				stringsByKey.Remove(dirtyID);
				secondsByKey.Remove(dirtyID);
			}

		}

		// Clearing after removal keeps ids from being removed again next frame.
		deleteDirtyIDs();
	}

	///////////////////////INTERFACES PUBLIC FOR ADD A POWERUP ACTIVED
	/// string message: nombre de la Powerup a mostrar en el 
	public void AddText(string message, float time)
	{
		// Keys only grow, so two power-ups with the same message both show as separate lines; Add
		// never collides since lastKey is never reused.
		stringsByKey.Add(lastKey, message);
		secondsByKey.Add(lastKey, time);
		lastKey++;
	}


	///Metodo que marca en la lista de DirtyID como ID para ser borrado de la cadena de power up activadas
	public void MarkDirtyID(int id)
	{
		DirtyIDS.Add(id);
	}

	void deleteDirtyIDs()
	{
		DirtyIDS.Clear();
	}

	/// <summary>
	/// Mtodos para la escritura de textos en pantalla
	/// </summary>
	private void AddTextToTextUI(string message, float time)
	{
		// Separator only between lines, so the first entry has no leading newline.
		if(parentText.text != string.Empty)
		{
			parentText.text +=  "\n";
		}

		parentText.text += message + ": " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.ActiveFor") + " "
			+ time.ToString("F2") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("seconds");

        //child add shadow
        childText.text = parentText.text;
	}

	private void ClearTextUI()
	{
		// Setting a non-empty value first makes the following empty assignment a real change for
		// the Text components each frame.
		parentText.text = ".";
        childText.text = parentText.text;

		parentText.text = string.Empty;
        childText.text = parentText.text;
    }
}
