/*
 * The key-to-text table loads from a Resources asset on first access. On enable it builds a
 * dictionary from the serialized list for the system language. Setting a language only records it
 * and rebuilds the same table from the English column, so IsAsian follows the chosen language
 * while the texts stay English. Localize reads keys from that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key. Only English is shipped: every language reads it, and a key with
/// no text reads as itself.
/// </summary>
public class LocalizationManager : ScriptableObject
{
    [System.Serializable]
    public class LocalizedText
    {
        public string Key;
        public string English;
    }

    [SerializeField]
    private List<LocalizedText> _Texts = new List<LocalizedText>();

    private Dictionary<string, string> _TextByKey = new Dictionary<string, string>();

    private static LocalizationManager _Instance = null;
    public static LocalizationManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load("LocalizationManager") as LocalizationManager;
            }
            return _Instance;
        }
    }

    public SystemLanguage CurrentLanguage { get; private set; }

    public bool IsAsian
    {
        get
        {
            return CurrentLanguage == SystemLanguage.Chinese || CurrentLanguage == SystemLanguage.ChineseSimplified
                || CurrentLanguage == SystemLanguage.ChineseTraditional || CurrentLanguage == SystemLanguage.Japanese
                || CurrentLanguage == SystemLanguage.Korean;
        }
    }

    void OnEnable()
    {
        SetupLocalizationFromLanguage(Application.systemLanguage);
    }

    public void EnsureLoaded()
    {
        // Reaching Instance has loaded the texts.
    }

    public void SetupLocalizationFromLanguage(SystemLanguage inLanguage)
    {
        CurrentLanguage = inLanguage;
        _TextByKey.Clear();
        foreach (LocalizedText text in _Texts)
        {
            // A repeated key keeps the last text in the list instead of throwing.
            _TextByKey[text.Key] = text.English;
        }
    }

    public string Localize(string inKey)
    {
        string text;
        // A null key is checked first so it never reaches TryGetValue, and it comes back as null.
        if (inKey != null && _TextByKey.TryGetValue(inKey, out text))
        {
            return text;
        }
        return inKey;
    }
}
