/*
 * On start, shows the saved music and sound volumes (0.5 if unsaved), keeps the screen awake, caps
 * the frame rate at 30 with vSync off, resets the time scale to 1 and then applies a language.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSystemPref : MonoBehaviour
{
	public  Slider VolumeMusic;
	public  Slider VolumeSound;
	public  string ForceLanguage;

	private LanguageManager lm;
	private Language        targetLang;

	void Awake()
	{
		lm = LanguageManager.GetInstance();
	}

	void Start()
	{
		VolumeMusic.value = PlayerPrefs.GetFloat("VolumeMusic", 0.5f);
		VolumeSound.value = PlayerPrefs.GetFloat("VolumeSound", 0.5f);
	
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
		Time.timeScale = 1;
		InitLang();
	}
	
	private void InitLang()
	{
		// The system language's enum name, e.g. "Russian", must match a Language asset name, with
		// English as the fallback. A name given in ForceLanguage gets no fallback.
		if(string.IsNullOrEmpty(ForceLanguage))
		{
			string lang = Application.systemLanguage.ToString();
			targetLang  = lm.GetLangByName( lang );
			if(targetLang == null)
			{
				targetLang = lm.GetLangByName( "English" );
			}	
		}
		else
		{
			targetLang = lm.GetLangByName( ForceLanguage );
		}
		lm.ChoseLang( targetLang );
	}
}
