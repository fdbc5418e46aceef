/*
 * Builds a tag-to-text table for each language from two XML loads, then serves text from whichever
 * table is selected as current. Initialise must run before any other member. ActiveLanguage must
 * be set before GetText, because mpCurrentLanguage stays null until then. A lookup that misses
 * returns an error string instead of throwing.
 */
using System;
using System.Collections.Generic;

public static class CLocalisationManager {
    private static Dictionary<string, Dictionary<string, string>> mpLocalisedTexts;
    private static Dictionary<string, string> mpCurrentLanguage;

    public enum ETextType {
        EAllText = 0,
        ETutorialText = 1,
    }

    public static string ActiveLanguage {
        get {
            // Finds the name by comparing table references, so this returns " " until a language
            // has been selected.
            foreach (KeyValuePair<string, Dictionary<string, string>> Entry in mpLocalisedTexts) {
                if (Entry.Value == mpCurrentLanguage) {
                    return Entry.Key;
                }
            }
            return " ";
        }
        set {
            // An unknown name only logs, and the previously selected language stays in place.
            if (mpLocalisedTexts.ContainsKey(value)) {
                foreach (KeyValuePair<string, Dictionary<string, string>> Entry in mpLocalisedTexts) {
                    if (Entry.Key.Equals(value)) {
                        mpCurrentLanguage = Entry.Value;
                    }
                }
            }
            else {
                UnityEngine.Debug.Log("Could not find Language");
            }
        }
    }

    /// <summary>
    /// Text and tag arrays are paired by index: languageTexts[i].text[j] must line up with
    /// languageTags[i].tags[j], or texts land under the wrong tag.
    /// </summary>
    public static void Initialise() {
        mpLocalisedTexts = new Dictionary<string, Dictionary<string, string>>();

        Language[] languageTags = CXMLManager.LoadLocalisationText("AllText", "XML/");
        LanguageText[] languageTexts = CXMLManager.LoadLocalisationLanguageText("AllText", "XML/");

        for (int i = 0; i < languageTags.GetLength(0); i++) {
            Dictionary<string, string> languageTable = new Dictionary<string, string>();
            for (int j = 0; j < languageTags[i].tags.GetLength(0); j++) {
                // A duplicate tag keeps its first text and just logs the name; j still advances,
                // so later tags stay paired with their texts.
                if (languageTable.ContainsKey(languageTags[i].tags[j].tagName)) {
                    UnityEngine.Debug.Log("Tag = " + languageTags[i].tags[j].tagName);
                }
                else {
                    languageTable.Add(languageTags[i].tags[j].tagName, languageTexts[i].text[j]);
                }
            }
            // Dictionary.Add throws if two entries share a language name.
            mpLocalisedTexts.Add(languageTags[i].languageName, languageTable);
        }
    }

    public static string GetText(string tagName, ETextType eTextType = ETextType.EAllText) {
        // Any text type other than EAllText gets the not-found message, even when the tag exists.
        if (eTextType == ETextType.EAllText && mpCurrentLanguage.ContainsKey(tagName)) {
            return mpCurrentLanguage[tagName];
        }
        else {
            return "Cannot find Localication Text from Tag: " + tagName;
        }
    }

    public static string GetTextFromLanguage(string languageName, string tagName) {
        if (mpLocalisedTexts.ContainsKey(languageName) && mpLocalisedTexts[languageName].ContainsKey(tagName)) {
            return mpLocalisedTexts[languageName][tagName];
        }
        else {
            return "Cannot find Localication Text from Tag: " + tagName + "  Language: " + languageName;
        }
    }
}
