/*
 * Checks every frame whether the base's health has run out and handles defeat according to
 * Tutorial's flags. When endGame is false and lostGame is false, it runs Action_6, fills the
 * localized score text with ten points per wave and sets timeScale to 0. When endGame is true, it
 * turns the wave count into BonusEx, zeroes the wave progress keys, deletes the full save and
 * reloads scene 2. LetDown does a similar reset on request, also zeroing BonusEx, resetting
 * experience and deleting the flashback save.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ScriptAction : MonoBehaviour {
	private Base _base;
	private Tutorial tutorial;
	private string text;
	void Start()
	{
		_base = GameObject.Find("Base").GetComponent<Base>();
		tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
	}

	void Update()
	{
		Defeat();
	}
	
	public void Defeat()
	{
		if (_base.health <= 0)
		{
			// endGame is cleared before the reset so that later Update calls do not take this
			// branch again.
			if(tutorial.endGame)
			{
				tutorial.endGame = false;
				// BonusEx is computed before WaveNumber is zeroed: wave 7 gives 70.
				PlayerPrefs.SetInt("BonusEx", 10 * PlayerPrefs.GetInt("WaveNumber"));
				PlayerPrefs.SetInt("WaveNumber", 0);
				PlayerPrefs.SetInt("WaveNumberSave", 0);
				PlayerPrefs.SetFloat("PointPowerWave", 0);
				PlayerPrefs.SetFloat("PointHelthDemon", 0);
				PlayerPrefs.SetFloat("PointHelthEvil", 0);
				PlayerPrefs.SetFloat("PointHelthGoon", 0);
				PlayerPrefs.SetFloat("PointHelthHarpy", 0);
				PlayerPrefs.SetFloat("PointHelthBoss", 0);
				PlayerPrefs.SetInt("Tutorial", 1);
				
                // Only the full save is removed here; the flashback and important files stay, so
                // shop state carries into the restart.
                if (File.Exists(Application.persistentDataPath + "/SavedData.xml"))
                {
                    File.Delete(Application.persistentDataPath + "/SavedData.xml");
                }
				
				// The static creep list outlives a scene load, so it is cleared before reloading.
				Assets.Source.Scripts.HelpTools.CreepsStore.Creeps.Clear();
				Application.LoadLevel(2);

			}
			else
			{
				if (!tutorial.lostGame)
				{
					tutorial.Action_6();
					tutorial.textScore.GetComponent<Vocabulary>().GetVocabulary(LanguageManager.currentLang);
					var name = tutorial.textScore.GetComponent<Text>().text;
					
					// text keeps the last localized string that contained {0}; if the current
					// label has no placeholder, that earlier template is formatted instead.
					if( name.Contains("{0}") )
						text = name;
					
					tutorial.textScore.GetComponent<Text>().text = string.Format(text, (10 * PlayerPrefs.GetInt("WaveNumber")));
					// A timeScale of 0 stops time-scaled updates while the defeat screen is shown.
					Time.timeScale = 0.0f;
				}
			}
		}
	}
	
	public void LetDown()
	{
		// Unlike Defeat, this path zeroes BonusEx instead of awarding it.
		PlayerPrefs.SetInt("WaveNumber", 0);
		PlayerPrefs.SetInt("WaveNumberSave", 0);
		PlayerPrefs.SetInt("BonusEx", 0);
		PlayerPrefs.SetFloat("PointPowerWave", 0);
		PlayerPrefs.SetFloat("PointHelthDemon", 0);
		PlayerPrefs.SetFloat("PointHelthEvil", 0);
		PlayerPrefs.SetFloat("PointHelthGoon", 0);
		PlayerPrefs.SetFloat("PointHelthHarpy", 0);
		PlayerPrefs.SetFloat("PointHelthBoss", 0);
		PlayerPrefs.SetFloat("Tutorial", 0);

		GameObject.Find ("Player").GetComponent<Player>().ResetExperience();
		
		// Both the full and flashback saves are deleted; ImportantData.xml is kept.
		if (File.Exists(Application.persistentDataPath + "/SavedData.xml"))
			File.Delete(Application.persistentDataPath + "/SavedData.xml");
		
		if (File.Exists(Application.persistentDataPath + "/FlashBackData.xml"))
			File.Delete(Application.persistentDataPath + "/FlashBackData.xml");

        Assets.Source.Scripts.HelpTools.CreepsStore.Creeps.Clear();
		Application.LoadLevel(2);
	}
}
