/*
 * Shows the player's balance in the chosen currency as a whole number.
 */
using UnityEngine;

public class DisplayBalance : Display
{
    private Player _source;
    public Currency currency;

    protected override void CacheSource()
    {
        _source=source.GetComponent<Player>();
    }
        
    protected override void GetAndRewrite()
    {
        // The int cast drops the fraction, so 12.9 shows as 12.
        text.text = prefix + (int)_source.GetBalance(currency) + postfix;
    }

    protected override void GetAndFormat()
    {
        text.text = string.Format(defaultText, string.Format("{0}{1}{2}",prefix, (int)_source.GetBalance(currency), postfix));
    }
}
