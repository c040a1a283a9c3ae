/*
 * Upgrades an item. A release emits an upgrade invoice priced from the item's cost, and acceptance
 * adds the price to that cost and sends LevelUp with upPercent to the item. The face shows the
 * rounded price and greys this and any extra buttons when it is not affordable.
 */
using UnityEngine;

public class UpgradeButton : ShopButton 
{
    public override void OnControlUp()
    {
        // Price = cost × upPercentValue / 100; a cost of 200 with upPercentValue 50 gives 100.
        EmitInvoice(shopItem, shopItem.cost * 0.01f * shopItem.upPrice.value, shopItem.upPrice.currency, InvoiceType.Upgrade);
    }
    
    protected override void OnAcceptInvoice(Invoice invoice)
    {
        ShopItem _shopItem = (ShopItem)invoice.item;

        if (_shopItem.upPrice.currency == Currency.Experience)
        {
            // Since the cost setter adds, the cost becomes 300 in that example, so the next
            // upgrade costs 150.
            _shopItem.cost = invoice.price;
        }
        _shopItem.gameObject.SendMessage("LevelUp", new Message(gameObject, _shopItem.upPercent), SendMessageOptions.DontRequireReceiver);
    }

    protected override void DrawFace()
    {
        // Rounded to a whole number, with .5 going to the nearest even value as Math.Round does by
        // default.
        var cost = (float)System.Math.Round(shopItem.cost*0.01f * shopItem.upPrice.value);
        foreach (UnityEngine.UI.Text text in texts)
        {
            if (text != null)
            {
                text.text = cost.ToString();
                if (shopItem.locked)
                {
                    text.color = Color.green;
                }
                else
                {
                    text.color = Color.white;
                }
            }
        }

        // Affordability is checked against the balance in the upgrade price's currency.
        if (cost > playerSrc.GetBalance(shopItem.upPrice.currency))
        {
            thisButton.image.color = thisButton.colors.disabledColor;
            if (extraButtons.Length > 0)
            {
                foreach (UnityEngine.UI.Button buton in extraButtons)
                {
                    buton.image.color = thisButton.colors.disabledColor;
                }
            }
        }
        else
        {
            thisButton.image.color = thisButton.colors.normalColor;
            if (extraButtons.Length > 0)
            {
                foreach (UnityEngine.UI.Button buton in extraButtons)
                {
                    buton.image.color = thisButton.colors.normalColor;
                }
            }
        }
    }
}
