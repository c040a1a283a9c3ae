/*
 * Unlocks an item for its nanometal price. A release emits a buy invoice only while locked, and
 * acceptance clears the lock. The face shows the price in green while locked, and the first
 * vocabulary text in white once unlocked.
 */
using UnityEngine;

public class UnlockButton: ShopButton 
{
    public Vocabulary voc;

    public override void OnControlUp()
    {
        if (shopItem.locked)
        {
            EmitInvoice(shopItem, shopItem.actualPrice.value, shopItem.actualPrice.currency, InvoiceType.Buy);
        }
    }

    protected override void OnAcceptInvoice(Invoice invoice)
    {
        ShopItem _shopItem = (ShopItem)invoice.item;

        // Only a nanometal payment unlocks; an invoice in another currency changes nothing.
        if (invoice.currency == Currency.Nanometal)
        {
            _shopItem.locked = false;
        }
    }

    protected override void DrawFace()
    {
        foreach (UnityEngine.UI.Text text in texts)
        {
            if (text != null)
            {
                if (shopItem.locked)
                {
                    text.color = Color.green;
                    text.text = shopItem.actualPrice.value.ToString();
                }
                else
                {
                    text.color = Color.white;
                    text.text = voc.text[0];
                }
            }
        }
    }
}
