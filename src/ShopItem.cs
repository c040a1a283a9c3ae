/*
 * Holds an item's prices and its lock. While locked, it is bought for nanoPriceValue in
 * nanometals, otherwise for expPriceValue in experience, and the accumulated cost feeds sale and
 * upgrade prices.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour 
{
    
    public float expPriceValue;
    public float nanoPriceValue;
    public  float upPercentValue;
    public  float salePercentValue;

    public bool locked;
    /// <summary>
    /// Sent with LevelUp by UpgradeButton.
    /// </summary>
    public float upPercent = 0.05f;

    private Sum _cost = new Sum(0, Currency.Experience);

    public float cost
    {
        get
        {
            return _cost.value;
        }
        // Assignment adds: setting 100 then 25 leaves cost at 125.
        set
        {
            _cost.value += value;
        }
    }
    public Sum actualPrice
    {
        get
        {
            if (locked)
            {
                return new Sum(nanoPriceValue, Currency.Nanometal);
            }
            else
            {
                return new Sum(expPriceValue, Currency.Experience);
            }
        }
    }
    public Sum upPrice
    {
        get
        {
            return new Sum(upPercentValue, Currency.Experience);
        }

    }

    public Sum salePercent
    {
        get
        {
            return new Sum(salePercentValue, Currency.Experience);
        }
    }
}
