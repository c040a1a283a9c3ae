/*
 * Shows the buyCount of the Shop component on the source object, as a raw number or inside the
 * label's "{0}" template.
 */
using UnityEngine;

public class DisplayBuyCount : Display 
{
    private Shop _source;

    protected override void CacheSource()
    {
            _source = source.GetComponent<Shop>();
    }

    protected override void GetAndRewrite()
    {
        text.text = prefix + _source.buyCount + postfix;
    }

    protected override void GetAndFormat()
    {
        text.text = string.Format(defaultText,prefix + _source.buyCount + postfix);
    }
}
