/*
 * Button handlers for the menus: they toggle panels, load scenes by build index, save volume
 * settings in PlayerPrefs and turn the main camera's touch control on or off. Starting the game
 * runs a coroutine so that the loading spinner is shown before the scene load begins.
 */
using UnityEngine;
using System.Collections;

public class MenuControl : MonoBehaviour {

    public GameObject PauseMenuPanel;

    public void Switch(GameObject target) {
        if (target.activeSelf) {
            target.SetActive(false);
        } else if (!target.activeSelf) {
            target.SetActive(true);
        }
    }

    public void startGame() {
        StartCoroutine(Load());
    }

    public void goHome() {
        Application.LoadLevel(1);
    }

    public void SetVolumeMusic(float val) {
        PlayerPrefs.SetFloat("VolumeMusic", val);
        Camera.main.GetComponent<AudioSource>().volume = val;
    }

    public void SetVolumeSound(float val) {
        // The value is only stored; no audio source is changed here, unlike the music setter.
        PlayerPrefs.SetFloat("VolumeSound", val);
    }

    public void EnableTouchControl() {
        Camera.main.GetComponent<CamController>().active = true;
    }

    public void DisableTouchControl() {
        Camera.main.GetComponent<CamController>().active = false;
    }


    public void HideGameControls() {
        PauseMenuPanel.SetActive(true);
    }

    public void ActiveGameControls() {
        PauseMenuPanel.SetActive(false);
    }

    IEnumerator Load() {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        // Waits at least one frame so the activity indicator started above can appear before the
        // blocking scene load.
        yield return new WaitForSeconds(0);

        Application.LoadLevel(2);
    }
}
