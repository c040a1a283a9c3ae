/*
 * Shows a score held in this component instead of the PlayerPrefs value; SetScore replaces it, and
 * the next refresh shows it.
 */
using UnityEngine;

public class DisplayWaveByMessage : DisplayWave 
{
    private int score;

    protected override void GetAndRewrite()
    {
        text.text = string.Format("{0}{1}{2}", prefix, score, postfix);
    }

    protected override void GetAndFormat()
    {
        text.text = string.Format(defaultText, string.Format("{0}{1}{2}", prefix, score, postfix));
    }

    private void SetScore(int score)
    {
        this.score = score;
    }
}
