// Stand-in for I2 Localization's LocalizationManager (I2.Loc): the current language (remembered in
// PlayerPrefs under "I2 Language"), the loaded language sources and term lookup.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        const string PrefsKey = "I2 Language";

        public static List<LanguageSourceData> Sources = new List<LanguageSourceData>();

        static bool _initialized;
        static string _currentLanguage;

        public static string CurrentLanguage
        {
            get
            {
                Initialize();
                return _currentLanguage;
            }
            set
            {
                Initialize();
                if (HasLanguage(value))
                {
                    // No event is raised and no text is refreshed here, unlike I2, which
                    // relocalizes its Localize components when the language changes.
                    _currentLanguage = value;
                    PlayerPrefs.SetString(PrefsKey, value);
                }
            }
        }

        public static string CurrentLanguageCode
        {
            get
            {
                Initialize();
                foreach (var source in Sources)
                {
                    var index = source.GetLanguageIndex(_currentLanguage);
                    if (index >= 0)
                    {
                        return source.LanguageCodes[index];
                    }
                }
                return string.Empty;
            }
            set
            {
                Initialize();
                foreach (var source in Sources)
                {
                    var index = source.GetLanguageIndexFromCode(value);
                    if (index >= 0)
                    {
                        CurrentLanguage = source.LanguageNames[index];
                        return;
                    }
                }
            }
        }

        public static bool HasLanguage(string name)
        {
            Initialize();
            return GetAllLanguages().Contains(name);
        }

        // Loads the game's language file into Sources when nothing is loaded yet.
        public static void UpdateSources()
        {
            if (Sources.Count == 0)
            {
                // Reads a CSV beside the program instead of the I2Languages asset that I2 loads
                // from Resources.
                var path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
                Sources.Add(LanguageSourceData.LoadCsv(path));
            }
        }

        public static List<string> GetAllLanguages()
        {
            Initialize();
            var languages = new List<string>();
            foreach (var source in Sources)
            {
                foreach (var name in source.LanguageNames)
                {
                    if (!languages.Contains(name))
                    {
                        languages.Add(name);
                    }
                }
            }
            return languages;
        }

        // Text of the term in the current language, or null when it is missing.
        public static string GetTranslation(string term)
        {
            Initialize();
            foreach (var source in Sources)
            {
                var text = source.GetTranslation(term, source.GetLanguageIndex(_currentLanguage));
                if (text != null)
                {
                    return text;
                }
            }
            return null;
        }

        // First use: load the sources, then restore the saved language or take the first one in the file.
        static void Initialize()
        {
            if (_initialized)
            {
                return;
            }
            _initialized = true;
            UpdateSources();
            var languages = GetAllLanguages();
            var saved = PlayerPrefs.GetString(PrefsKey, string.Empty);
            if (languages.Contains(saved))
            {
                _currentLanguage = saved;
            }
            else if (languages.Count > 0)
            {
                _currentLanguage = languages[0];
            }
        }
    }
}
