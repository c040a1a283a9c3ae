/*
 * Localizes its GameObject. In Awake it registers with LanguageManager, defaults location to the
 * current language's default asset and, when switchObject is set, records its children.
 * GetVocabulary runs from OnEnable and on every language switch. It looks up keys under the XML
 * node named after the GameObject: Voc_0, Voc_1 and so on go into text, GUIText and UIText go into
 * the matching text components, and only the child whose name equals the language asset's name is
 * left active.
 */
using UnityEngine;
using UnityEngine.UI;


public class Vocabulary : MonoBehaviour
{
    public string location;

    public bool  translateRenderer;
    public bool  translateUIImage;
    public bool  switchObject;

    private GameObject[] childsToSwitch;

    private Text         uiText;
    private Image        uiImage;

    public string[]   text;
    private string[]  textPrev;

    private LanguageManager lm;

    private string nodeName
    {
        get { return gameObject.name; }
    }
    public bool getLangOnEnable = true;

    private void Awake()
    {
        lm = LanguageManager.GetInstance();

        if ( string.IsNullOrEmpty(location) == true )
        {
            // A current language must exist here when location is empty.
            location = LanguageManager.currentLang.defaultLocation;
        }

        lm.AddVoc( this );

        if (switchObject == true)
        {
            // Children are captured once, so children added later are never switched.
            childsToSwitch = new GameObject[transform.childCount];
            for (int i = 0; i < childsToSwitch.Length; i++) {
                childsToSwitch[i] = transform.GetChild(i).gameObject;
            }
        }
    }

    private void OnEnable()
    {
        if(getLangOnEnable == true){
            GetVocabulary (LanguageManager.currentLang);
        }
    }
    public void GetVocabulary(Language lang)
    {
        for (int i = 0; i < text.Length; i++) {
            // GetText ignores its third argument and returns null for a missing key, so an entry
            // with no translation becomes null.
            text [i] = lang.GetText( nodeName, "Voc_" + i, text[i], location );
        }

        if (guiText != null)
        {
            string str = lang.GetText( nodeName, "GUIText" , null, location );
            if (str != null)
            {
                guiText.text = str;
            }
        }

        uiText = gameObject.GetComponent<Text>();
        if (uiText != null)
        {
            string str = lang.GetText(nodeName, "UIText", null, location);
            if (str != null)
            {
                uiText.text = str;
            }
        }

        if (switchObject == true)
        {
            foreach (var child in childsToSwitch)
            {
                if(child.name == lang.name)
                {
                    child.SetActive(true);
                }
                else
                {
                    child.SetActive(false);
                }
            }
        }
    }
    
    public void PutVocabularyToLang(Language lang)
    {
    }
}
