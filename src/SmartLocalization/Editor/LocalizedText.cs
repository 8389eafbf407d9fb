/*
 * Fills a UI Text with the localized value of localizedKey, and updates it whenever the language
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor {
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour {

		private Text textObject;
		public string localizedKey = "INSERT_KEY_HERE";

		void Start () {
			textObject = this.GetComponent<Text>();
			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;
			// Calls the handler once right away, so the text is filled at startup and not only on
			// the next language change.
			OnChangeLanguage(languageManager);
		}

		void OnDestroy () {
			// Guards the unsubscribe so that Instance is only used when a manager already exists.
			if (LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}

		void OnChangeLanguage (LanguageManager thisLanguageManager) {
			// Ignores the passed manager and reads the singleton.
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
