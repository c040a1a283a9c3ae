/*
 * Each frame, finds the lowest wave number among live creeps. When that number differs from the
 * one stored under WaveNumberSave, it stores it and asks the game manager, spawner and player
 * objects to save their state. Saving therefore runs once each time the oldest remaining wave
 * changes, not every frame.
 */
using UnityEngine;

public class ParamsSaverAfterWave : MonoBehaviour {
    private int _minimumWave;
	private Tutorial tutorial;


    void Start()
    {
	    tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
    }
    // Update is called once per frame
	void Update () 
	{

        // With no creeps, both _minimumWave and the stored value are left as they are.
        if (Assets.Source.Scripts.HelpTools.CreepsStore.Creeps.Count != 0)
        {
            _minimumWave = Assets.Source.Scripts.HelpTools.CreepsStore.Creeps[0].NumberWave;
            // let it be first element
            for (var i = 0; i < Assets.Source.Scripts.HelpTools.CreepsStore.Creeps.Count; i++)
            {



                if (_minimumWave > Assets.Source.Scripts.HelpTools.CreepsStore.Creeps[i].NumberWave)
                {

                    _minimumWave = Assets.Source.Scripts.HelpTools.CreepsStore.Creeps[i].NumberWave;

                }
            }

            // Example: creeps from waves 3 and 4 give a minimum of 3; once the last wave-3 creep
            // is removed the minimum becomes 4, which differs from the stored 3, so save runs
            // once.
            if (PlayerPrefs.GetInt("WaveNumberSave") != _minimumWave)
            {


                 save();
            }
        }
	}

	public void save()
	{
		PlayerPrefs.SetInt("WaveNumberSave", _minimumWave);
		// Each target is found by object name on every call; DontRequireReceiver lets an object
		// without the named method be passed over without an error.
		GameObject.Find("GameManager").SendMessage("SaveGame", SendMessageOptions.DontRequireReceiver);
		GameObject.Find("Spawn").SendMessage("SaveWaveParams", SendMessageOptions.DontRequireReceiver);
		GameObject.Find("Player").SendMessage("SaveBalance", SendMessageOptions.DontRequireReceiver);
	}
}
