/*
 * Loads translated UI strings into an id-to-text map and serves lookups through a lazily created
 * singleton that persists across scenes. LoadLocalization reads the language catalog from
 * resources and selects the system language. SelectLanguage clears the map and parses that
 * language's CSV resource as one entry per line. It then stores the language's credits text under
 * CREDITS_STING_ID. Lookups never fail on a missing id and instead return the id prefixed with an
 * asterisk.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using AlvaRa;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour {
  private const string WORD_BREAK = ",\"";
  /// <summary>
  /// Map key for the credits text, which is added after the CSV is parsed. A CSV row with this key
  /// makes that later Add throw.
  /// </summary>
  public static string CREDITS_STING_ID = "str_credits_full";
  
  private static LocalizationManager _instance;
  public static LocalizationManager instance {
    get {
      if (_instance == null) {
        _instance = new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        DontDestroyOnLoad(_instance.gameObject);
      }
      return _instance;
    }
  }
  
  private LocalizationData _localizationData = null;
  private Dictionary<string, string> _localizedStringMap = null;
  
  void OnApplicationQuit() {
    if (_localizedStringMap != null) {
      _localizedStringMap.Clear();
    }
    _localizedStringMap = null;
    
    _localizationData.Destroy();
    _localizationData = null;
    
    Destroy(gameObject);
  }
  
  public static string GetLocalizedString(string id) {
    return instance.GetLocalizedStringHelper(id);
  }
  
  public void LoadLocalization() {
    if (_localizationData != null) {
      _localizationData.Destroy();
      _localizationData = null;
    }
    
    _localizationData = Utilities.LoadJDFObjectFromResources<LocalizationData>("Localization/LocalizationData");
    if (_localizationData != null) {
      SelectLanguage(Application.systemLanguage);
    }
  }
  
  /// <summary>
  /// Needs LoadLocalization to have set _localizationData. A missing language file leaves the map
  /// empty, so every lookup returns the fallback, and duplicate keys in the CSV make Add throw.
  /// </summary>
  public void SelectLanguage(SystemLanguage language) {
    if (_localizedStringMap == null) {
      _localizedStringMap = new Dictionary<string, string>(); 
    }
    _localizedStringMap.Clear();
    
    TextAsset textAsset = Resources.Load<TextAsset>(_localizationData.GetLanguageFileName(language));
    if (textAsset != null) {
      ParseLanguageCSV(textAsset.text);
      
      // The parsed strings stay in the map after the asset is released.
      Resources.UnloadAsset(textAsset);
      textAsset = null;
    }

    // Load Credits
    textAsset = Resources.Load<TextAsset>(_localizationData.GetLanguageCredits(language));
    if (textAsset != null) {
      _localizedStringMap.Add(CREDITS_STING_ID, textAsset.text);
    }
  }

  private void ParseLanguageCSV(string csvString) {
    StringReader reader = new StringReader(csvString);
    
    // Reads one entry per line and skips any line whose key parses empty, such as a blank line.
    while (reader.Peek() != -1) {
      string key = string.Empty;
      string value = string.Empty;
      
      GetStringKeyValuePair(out key, out value, reader.ReadLine());
      if (key.Length > 0) {
        _localizedStringMap.Add(key, value);
      }
    }
  }
  
  /// <summary>
  /// Example: an id "btn_ok" missing from the map returns "*btn_ok", and a null id returns a fixed
  /// marker string.
  /// </summary>
  private string GetLocalizedStringHelper(string id) {
    if (id == null) {
      return "*null string";
    }
    
    if (_localizedStringMap != null && _localizedStringMap.ContainsKey(id)) {
      return _localizedStringMap[id];
    }
    return string.Format("*{0}", id);
  }

  // ===========================================================================================
  #region static CSV Parsing
  // ===========================================================================================
  private static void GetStringKeyValuePair(out string key, out string value, string line) {
    StringReader reader = new StringReader(line);
    
    key = ReadNextString(reader);
    value = ReadNextString(reader);
  }
  
  /// <summary>
  /// A field that starts with a quote is handed to JsonUtil.ParseString after the quote is skipped.
  /// Otherwise characters are read up to the next comma, which is consumed, or to the end of the
  /// line. Example: the line title,Hello gives the key "title" and the value "Hello".
  /// </summary>
  private static string ReadNextString(StringReader reader) {
    string text = string.Empty;
    
    if (reader.Peek() == '"') {
      // Read past the quote and parse.
      bool success = true;
      reader.Read();
      text = JsonUtil.ParseString(reader, ref success);
    } else {
      StringBuilder sb = new StringBuilder();
      while (reader.Peek() != -1) {
        char c = Convert.ToChar(reader.Read());
        if (c == ',') {
          break;
        }
        sb.Append(c);
      }
      text = sb.ToString();
    }
    
    // Replace any new line tokens in enough strings to make it worth it.
    return text.Replace("\\n", "\n");
  }
  #endregion
  
  // ===========================================================================================
  #region local enums
  private enum TOKEN {
    NONE = 0,
    COMMA,
    ENCAPSULATED_STRING,
    STRING,
    EOF
  }
  #endregion
}
