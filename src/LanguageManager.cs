/*
 * Singleton, created by a static field initializer, that loads Language assets from
 * Resources/Locale and starts with the one named English as both default and current. Each switch
 * pushes the new language to every registered Vocabulary. Vocabularies add themselves through
 * AddVoc. ChoseLang resolves a name through GetLangByName, and SwitchLangTo records the previous
 * language before replacing the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    #region Properties
    private const string _defaultLangName = "English";

    private const string _langsPath = "Locale";

    private static Language _currentLang;
    public static Language currentLang 
    {
        get { return _currentLang; }
    }

    private Language _prevLang;
    public Language prevLang 
    {
        get { return _prevLang; }
    }

    private static Language _defaultLang;
    public static Language defaultLang 
    {
        get { return _defaultLang; }
    }

    public string langsPath
    {
        get { return _langsPath; }
    }
    #endregion


    #region Constructors
    private LanguageManager()
    {
        _defaultLang = _currentLang = Resources.Load<Language>( string.Format("{0}/{1}", langsPath, _defaultLangName) );
    }
    #endregion
    #region Public methods

    private static LanguageManager _instance = new LanguageManager();
    public static LanguageManager GetInstance()
    {
        return _instance;
    }

    public Language[] GetLangList()
    {

        // Loads every Language asset under Resources/Locale on each call. GetLangByName compares
        // asset names and returns null when none match, and ChoseLang passes that null on
        // unchanged.
        return Resources.LoadAll<Language>( _langsPath );
    }

    public Language GetLangByName( string name )
    {
        Language[] langs = GetLangList();
        foreach (Language lang in langs)
        {
            if(lang.name == name)
            {
                return lang;
            }
        }
        return null;
    }
    public void ChoseLang ( string name )
    {
        Language newLang = GetLangByName(name);
        SwitchLangTo( newLang );
    }
    public void ChoseLang ( Language lang )
    {
        SwitchLangTo (lang);
    }
    private void SwitchLangTo( Language lang )
    {
        _prevLang = _currentLang;
        _currentLang = lang;

        // Iterating over a copy lets DelVoc remove entries inside the loop. The null test also
        // catches Vocabulary components that Unity has destroyed.
        foreach (var voc in voclist.ToArray())
        {
            if(voc != null)
                voc.GetVocabulary(_currentLang);
            else DelVoc(voc);
        }
    }

    private List<Vocabulary> voclist = new List<Vocabulary>();
    public void AddVoc(Vocabulary voc)
    {
        voclist.Add(voc);
    }
    public void DelVoc(Vocabulary voc)
    {
        voclist.Remove(voc);
    }

    #endregion
}
