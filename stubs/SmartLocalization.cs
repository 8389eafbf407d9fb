// Stand-in for SmartLocalization's LanguageManager: a singleton component that reads language files
// `Resources/Language.<code>.txt` beside the running assembly (copied there from src/Resources), one
// `key=value` a line (`#` starts a comment line; `\n` in a value is a line break), and answers
// GetTextValue; ChangeLanguage loads another file and raises OnChangeLanguage.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
    /// <summary>
    /// Instance creates the manager lazily on a new GameObject and loads defaultLanguage; Load
    /// parses the file into a fresh dictionary and swaps it in only after success, so a failed
    /// ChangeLanguage keeps the previous texts and culture and raises no event. A key repeated in
    /// one file keeps its last value, and GetTextValue warns only once per missing key.
    /// </summary>
    public class SmartCultureInfo
    {
        public string languageCode;
        public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
    }

    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager instance;
        static bool dontDestroyOnLoad;

        public event ChangeLanguageEventHandler OnChangeLanguage;
        public string defaultLanguage = "en";
        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        Dictionary<string, string> texts = new Dictionary<string, string>();
        readonly HashSet<string> reportedMissing = new HashSet<string>();

        public static bool HasInstance { get { return instance != null; } }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("LanguageManager");
                    instance = go.AddComponent<LanguageManager>();
                    if (dontDestroyOnLoad) DontDestroyOnLoad(go);
                    instance.Load(instance.defaultLanguage);
                }
                return instance;
            }
        }

        public static void SetDontDestroyOnLoad()
        {
            dontDestroyOnLoad = true;
            if (instance != null) DontDestroyOnLoad(instance.gameObject);
        }

        static string FileOf(string languageCode)
        {
            return Path.Combine(Resources.Folder, "Language." + languageCode + ".txt");
        }

        public bool IsLanguageSupported(string languageCode)
        {
            return !string.IsNullOrEmpty(languageCode) && File.Exists(FileOf(languageCode));
        }

        // The system's language if a file exists for it, otherwise null.
        public SmartCultureInfo GetSupportedSystemLanguage()
        {
            string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return IsLanguageSupported(code) ? new SmartCultureInfo(code) : null;
        }

        public void ChangeLanguage(string languageCode)
        {
            if (!Load(languageCode))
            {
                Debug.LogError("LanguageManager: language not supported: " + languageCode);
                return;
            }
            if (OnChangeLanguage != null) OnChangeLanguage(this);
        }

        bool Load(string languageCode)
        {
            if (!IsLanguageSupported(languageCode)) return false;
            var d = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(FileOf(languageCode)))
            {
                if (line.Length == 0 || line[0] == '#') continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            texts = d;
            CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
            return true;
        }

        // The text of `key` in the loaded language, or null if the key is missing.
        public string GetTextValue(string key)
        {
            string v;
            if (key != null && texts.TryGetValue(key, out v)) return v;
            if (reportedMissing.Add(key ?? "")) Debug.LogWarning("LanguageManager: missing key: " + key);
            return null;
        }

        void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }
}
