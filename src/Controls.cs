/*
 * Pauses, resumes and speeds up the game by setting Time.timeScale.
 */
using UnityEngine;

public class Controls : MonoBehaviour 
{
    private bool paused;

    public int maxSpeedUpRate = 4;

    public void Pause()
    {
        Time.timeScale = 0;
        paused = true;
    }

    public void Play()
    {
        Time.timeScale = 1;
        paused = false;
    }

    public void SpeedUp()
    {
        // From 1 the rate goes to 2, then 4; 8 would pass the default cap of 4, so it stops. While
        // paused, 0 doubles to 0.
        if ( (Time.timeScale*2) <= maxSpeedUpRate)
        {
            Time.timeScale *= 2;
        }
    }

    public void PlayPause()
    {
        if (paused)
        {
            Play();
        }
        else
        {
            Pause();
        }
    }

}
