/*
 * Switches the shared LanguageManager to English on Start.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;

public class LocaleTest : MonoBehaviour {
    void Start() {
        LanguageManager lm = LanguageManager.GetInstance();
        lm.ChoseLang("English");
    }
}
