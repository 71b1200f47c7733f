using System;
using System.Collections.Generic;
using Languages;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Strings by alias in the current language, from Resources/Localization/strings (a header
    /// line, then one line per alias: the alias, then a tab-separated column per
    /// <see cref="Language" />), and the sounds by name from Resources/Sounds.
    /// </summary>
    public static class LocalizationManager
    {
        public static event Action<Language> OnLanguageLoaded;

        public static Language CurrentLanguage { get; private set; }

        static Dictionary<string, string[]> strings;

        /// <summary>
        /// A new run starts in the first language, with no listeners.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Init()
        {
            OnLanguageLoaded = null;
            CurrentLanguage = default;
        }

        public static void SetLanguage(Language language)
        {
            CurrentLanguage = language;
            OnLanguageLoaded?.Invoke(language);
        }

        /// <summary>
        /// The alias's string in the current language; the alias itself when the data has none.
        /// </summary>
        public static string GetString(string alias)
        {
            if (strings == null)
                strings = Load();
            if (strings.TryGetValue(alias, out var row))
                return row[(int)CurrentLanguage];
            Debug.LogWarning("No string for " + alias + " in " + CurrentLanguage);
            return alias;
        }

        /// <summary>
        /// The sound of that name; null, with a warning, when there is none.
        /// </summary>
        public static AudioClip GetSound(string snd_name)
        {
            var clip = Resources.Load<AudioClip>("Sounds/" + snd_name);
            if (clip == null)
                Debug.LogWarning("No sound " + snd_name);
            return clip;
        }

        static Dictionary<string, string[]> Load()
        {
            var table = new Dictionary<string, string[]>();
            var lines = Resources.Load<TextAsset>("Localization/strings").text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                var cells = lines[i].Split('\t');
                if (cells.Length > 1)
                    table[cells[0]] = cells[1..];
            }
            return table;
        }
    }
}
