/*
 * Shows a unit's health, rounded to round decimals and never below zero.
 */
using UnityEngine;
using System;

public class DisplayHealth : DisplayFloat 
{
    private Unit _source;

    protected override void CacheSource()
    {
        _source=source.GetComponent<Unit>();
    }

    protected override void GetAndRewrite()
    {
        // Nothing is written while source is unassigned, so the label keeps its text.
        if(source != null)
        {
                var outHealth = (float)Math.Round(_source.health, round);
                    // Rounding comes first, so with round 2 a health of 0.004 becomes 0 and, like
                    // any negative value, shows as 0.
                    if (outHealth > 0)
                        text.text = prefix + outHealth + postfix;
                    else
                        text.text = prefix + 0 + postfix;
        }
    }

    protected override void GetAndFormat()
    {

        if (source != null)
        {
            var outHealth = (float)Math.Round(_source.health, round);
            if (outHealth > 0)
                text.text = string.Format(defaultText, prefix + outHealth + postfix);
            else
                text.text = string.Format(defaultText, prefix + 0 + postfix);
        }
    }
}
