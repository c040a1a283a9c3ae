/*
 * Shows a tower's attacks per second, rounded to round decimals.
 */
using UnityEngine;
using System;

public class DisplayAttackSpeed : DisplayFloat 
{
    private BaseTower _source;

    protected override void CacheSource()
    {
            _source = source.GetComponent<BaseTower>();
    }

    protected override void GetAndRewrite()
    {
        var height=Count();
        text.text =prefix+ Math.Round(height, round).ToString() + postfix;
    }

    protected override void GetAndFormat()
    {
        var height = Count();
        text.text = string.Format(defaultText, prefix + Math.Round(height, round).ToString() + postfix);
    }

    private float Count()
    {
        // The reciprocal of the attack interval, e.g. 0.4 gives 2.5; with float division a zero
        // interval gives Infinity.
        return 1f / _source.attackInterval;
    }
}
