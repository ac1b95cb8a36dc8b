/*
 * Holds translated UI strings for seven language codes, read from an XML TextAsset under Resources
 * and looked up by id for one chosen language. The lazily created shared instance needs init
 * before GetText, because init creates the table that initStrings fills and picks the current
 * language.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine.UI;
using UnityEngine;

public class LocalizationManager {

    public static LocalizationManager instance;
    Dictionary<string, Dictionary<string, string>> localizedContent;

    string[] languages = { "en", "de", "fr", "es", "pt", "it", "ru" };
    Dictionary<string, string> unityLanguages = new Dictionary<string, string>();
    string _currentLanguage = "en";

    /// <summary>
    /// Creates the shared instance on first access and returns the public instance field.
    /// </summary>
    public static LocalizationManager i {
        get {
            if (instance == null) {
                instance = new LocalizationManager();
            }
            return instance;
        }
    }

    public LocalizationManager()
    {
        unityLanguages.Add("English", "en");
        unityLanguages.Add("German", "de");
        unityLanguages.Add("French", "fr");
        unityLanguages.Add("Spanish", "es");
        unityLanguages.Add("Portuguese", "pt");
        unityLanguages.Add("Italian", "it");
        unityLanguages.Add("Russian", "ru");
        // Slovak has no column of its own, so it maps to English.
        unityLanguages.Add("Slovak", "en");
    }

    public void initStrings() {
		XmlSerializer serializer = new XmlSerializer(typeof(XMLLocalizedStringContainer));
		Stream fs = new MemoryStream(((TextAsset)Resources.Load("localized_texts/LStrings")).bytes, false);
		XMLLocalizedStringContainer container = serializer.Deserialize(fs) as XMLLocalizedStringContainer;
		fs.Close();

		// Parse languages
		for (int i = 0; i < languages.Length; i++) {
			Dictionary<string, string> textDict = new Dictionary<string, string>();
			string language = languages[i];
			for (int iNode = 0; iNode < container.xmlLocalizedStringNodes.Count; iNode++) {
				// Reads, by reflection, the public field named after the language code on each
				// node. The node type therefore needs one string field per code in languages; a
				// missing field makes GetField return null and the call throw.
				string textValue = container.xmlLocalizedStringNodes[iNode].GetType().GetField(language).GetValue(container.xmlLocalizedStringNodes[iNode]) as string;
				// Dictionary.Add throws on a repeated key, so each id in the XML must be unique.
				textDict.Add(container.xmlLocalizedStringNodes[iNode].id, textValue);
			}
			localizedContent.Add(language, textDict);
		}
    }

    public static SystemLanguage GetApplicationSystemLanguage()
    {
        string lang = "English";

        try
        {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java/util/Locale");
            AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            AndroidJavaObject USA = cls_Locale.GetStatic<AndroidJavaObject>("US");

            // Asks Android for the default locale's language name written in US English, such as
            // "German", which matches a SystemLanguage member name.
            lang = obj_Locale.Call<string>("getDisplayLanguage", USA);
        }
        catch
        {
            // If any Java call throws, Unity's own system language is returned instead.
            return Application.systemLanguage;
        }

        SystemLanguage language;

        try
        {
            // A name with no matching enum member, compared case-sensitively, gives Unknown.
            language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang);
        }
        catch
        {
            language = SystemLanguage.Unknown;
        }

        return language;
    }

    public void init(string currentLanguage) {
		// A fresh table on each call keeps initStrings from adding a language twice.
		localizedContent = new Dictionary<string, Dictionary<string, string>>();
		initStrings();

        string languageCode = "";
        
        // Takes a language name such as "German", not a code; unknown names fall back to "en".
        if(unityLanguages.TryGetValue(currentLanguage, out languageCode)){
            _currentLanguage = languageCode;
        }
        else
        {
            _currentLanguage = "en";
        }
    }

    // Get text from ID for curren language
    public string GetText(string ID) {

        try {
            // A missing id returns an empty string instead of throwing.
            return localizedContent[_currentLanguage][ID];
        }
        catch (KeyNotFoundException) {
              return "";
			}
    }
}
