/*
 * Shows an integer stored in PlayerPrefs, by default the wave number.
 */
using UnityEngine;

public class DisplayWave : Display 
{
    private string waveKeyToString;
    public PlayerPrefKeys waveKey = PlayerPrefKeys.WaveNumber;

    protected override void CacheSource()
    {
        // The enum name is the PlayerPrefs key and is converted once; a missing key reads as 0.
        waveKeyToString = waveKey.ToString();
    }

    protected override void GetAndRewrite()
    {
        text.text = string.Format("{0}{1}{2}", prefix, PlayerPrefs.GetInt(waveKeyToString), postfix);
    }

    protected override void GetAndFormat()
    {
        text.text = string.Format(defaultText, string.Format("{0}{1}{2}", prefix, PlayerPrefs.GetInt(waveKeyToString), postfix));
    }
}
