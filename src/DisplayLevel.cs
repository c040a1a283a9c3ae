/*
 * Shows the level of the BaseTower on the source object, as a raw number or inside the label's
 * "{0}" template.
 */
using UnityEngine;

public class DisplayLevel : Display 
{

    private BaseTower _source;

    protected override void CacheSource()
    {
        _source = source.GetComponent<BaseTower>();
    }

    protected override void GetAndRewrite()
    {
            text.text = prefix + _source.level + postfix;
    }

    protected override void GetAndFormat()
    {
        text.text = string.Format(defaultText, prefix + _source.level + postfix);
    }
}
