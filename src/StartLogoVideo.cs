/*
 * On Awake it plays the logo movie full screen, skippable by input, then loads scene index 1.
 */
using UnityEngine;

public class StartLogoVideo : MonoBehaviour {
	
	
	// Use this for initialization
	
	public StartLogoVideo()
	    {
        
	    }
	
	void Awake () {
		Handheld.PlayFullScreenMovie("SYRINIA_LOGO.mp4", Color.white, FullScreenMovieControlMode.CancelOnInput);
        Application.LoadLevel(1);
	
	}
	
}
