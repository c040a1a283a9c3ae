/*
 * Base for UI labels that show a value read from a source object. Awake caches the Text and calls
 * the subclass's CacheSource. Then each frame the label is checked for a "{0}" template: with one,
 * GetAndFormat fills it in; without, GetAndRewrite replaces the whole text with prefix, value and
 * postfix.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public abstract class Display : MonoBehaviour
{
    public string prefix = string.Empty;
    public string postfix = string.Empty;
    public GameObject source;
    private bool update = true;
    private bool fixedUpdate; 
    protected UnityEngine.UI.Text text;
    protected string defaultText;
    private bool useStringFormat;

    protected abstract void GetAndFormat();
    protected abstract void GetAndRewrite();
    protected abstract void CacheSource();

    protected void GetAndShow()
    {
        if (useStringFormat)
        {
            GetAndFormat();
        }
        else
        {
            GetAndRewrite();
        }
    }

    void OnEnable()
    {
        GetAndShow();
    }

    void Update()
    {
        if(update)
        {
            UpdateDefaultText();
            GetAndShow();
        } 
    }

    void FixedUpdate()
    {
        if (fixedUpdate)
        {
            UpdateDefaultText();
            GetAndShow();
        }
    }

    void Awake()
    {
        text=gameObject.GetComponent<UnityEngine.UI.Text>();
        CacheSource();
        UpdateDefaultText();
        GetAndShow();
    }

    protected void UpdateDefaultText()
    {
        if (text != null)
        {
            // The template is taken from the label while the cache is empty or the label still
            // holds "{0}"; after "HP: {0}" is formatted to "HP: 40", the cached template is kept.
            if (string.IsNullOrEmpty(defaultText) || Regex.IsMatch(text.text, @"\{0\}"))
            {
                defaultText = text.text;
                if (Regex.IsMatch(defaultText, @"\{0\}"))
                {
                    useStringFormat = true;
                }
                else
                {
                    useStringFormat = false;
                }
            }
        }
    }
}
