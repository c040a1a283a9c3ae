/*
 * Shows a tower's attackPower rounded to round decimals, e.g. 12.3456 with round 2 shows as 12.35.
 */
using UnityEngine;
using System;

public class DisplayPower : DisplayFloat 
{
    private BaseTower _source;

    protected override void CacheSource()
    {
        _source=source.GetComponent<BaseTower>();
    }

    protected override void GetAndRewrite()
    {
        text.text = prefix + Math.Round(_source.attackPower, round).ToString() + postfix;
    }

    protected override void GetAndFormat()
    {
        text.text = string.Format(defaultText, prefix + Math.Round(_source.attackPower, round).ToString() + postfix);
    }
}
