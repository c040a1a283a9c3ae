/*
 * Fills an Image on this object by the unit's share of its base health.
 */
using UnityEngine;

public class HealthBar : Display 
{
    private float initHealth;
    private Unit _sourceUnit;
    private UnityEngine.UI.Image _sourceImage;

    protected override void CacheSource()
    {
        _sourceUnit = source.GetComponent<Unit>();

        _sourceImage = gameObject.GetComponent<UnityEngine.UI.Image>();
    }

    protected override void GetAndRewrite()
    {
        if (_sourceUnit.isActive)
        {
            // E.g. 30 of 120 health fills a quarter; while the unit is inactive the fill stays as
            // it was.
            _sourceImage.fillAmount = _sourceUnit.health / _sourceUnit._baseHealth;
        }
    }

    protected override void GetAndFormat()
    {
        GetAndRewrite();
    }
}
