/*
 * Shows a tower's viewRadius rounded to round decimals; with round 0, a radius of 3.6 shows as 4.
 */
using UnityEngine;
using System;

public class DisplayRadius : DisplayFloat 
{
    private BaseTower _source;

    protected override void CacheSource()
    {
        _source=source.GetComponent<BaseTower>();
    }

    protected override void GetAndRewrite()
    {
            text.text = prefix + Math.Round(_source.viewRadius, round).ToString() + postfix;
    }

    protected override void GetAndFormat()
    {
        text.text = string.Format(defaultText, prefix + Math.Round(_source.viewRadius, round).ToString() + postfix);
    }
}
