/*
 * Sells the item for a percentage of its recorded cost. A release emits a sale invoice, and
 * acceptance credits the price to the player and sends SelfDestroy to good. The face shows that
 * price.
 */
using UnityEngine;

public class SellButton : ShopButton
{
    protected UnitTags[] _updateTags = new UnitTags[]
    {
        UnitTags.Boss, UnitTags.FlyMonster, UnitTags.Monster
    };

    public override void OnControlUp()
    {
        // salePercentValue is a percentage: 50 on a cost of 200 gives 100.
        EmitInvoice(shopItem, shopItem.salePercent.value * 0.01f * shopItem.cost, shopItem.salePercent.currency, InvoiceType.Sale);
    }
    
    protected override void OnAcceptInvoice(Invoice invoice)
    {
        var _shopItem = (ShopItem)invoice.item;
        // The credit is always in experience, whatever currency the invoice carries.
        var sum = new Sum(invoice.price, Currency.Experience);

        player.SendMessage("SetBalance", new Message(gameObject, sum), SendMessageOptions.DontRequireReceiver);
        good.SendMessage("SelfDestroy", good.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    protected override void DrawFace()
    {
        foreach (UnityEngine.UI.Text text in texts)
        {
            if (text != null)
            {
                var cost = (float)System.Math.Round(shopItem.salePercent.value * 0.01f * shopItem.cost, roundPriceDisplay);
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
    }

}
