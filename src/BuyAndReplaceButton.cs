/*
 * Buys a replacement for an existing object. A release emits a buy invoice, and acceptance in
 * experience sends LevelUp to replaceObject, destroys it and spawns good at its position, already
 * placed. A nanometal acceptance only clears the lock, and the face shows the price and greys the
 * button when the balance is too low.
 */
using UnityEngine;

public class BuyAndReplaceButton : ShopButton 
{
    public GameObject replaceObject;

    public override void OnControlUp()
    {
        EmitInvoice(shopItem, shopItem.actualPrice.value, shopItem.actualPrice.currency, InvoiceType.Buy);
    }

    protected override void OnAcceptInvoice(Invoice invoice)
    {
        ShopItem _shopItem = (ShopItem)invoice.item;

        if (invoice.currency == Currency.Experience)
        {
            replaceObject.SendMessage("LevelUp", new Message(gameObject, new Object()), SendMessageOptions.DontRequireReceiver);
            // Destroy takes effect at the end of the frame, so replaceObject's position can still
            // be read two lines below.
            Destroy(replaceObject);

            goodInstance = (GameObject)Instantiate(good, replaceObject.transform.position, new Quaternion());

            goodInstance.SendMessage("Place", SendMessageOptions.DontRequireReceiver);

            var goodItem = goodInstance.GetComponent<ShopItem>();
            goodItem.cost = goodItem.actualPrice.value;
        }
        else if (invoice.currency == Currency.Nanometal)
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
                text.text = System.Math.Round(shopItem.actualPrice.value, roundPriceDisplay).ToString();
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

        // E.g. a price of 120 against a balance of 100 in the same currency shows the disabled
        // color.
        if (shopItem.actualPrice.value > playerSrc.GetBalance(shopItem.actualPrice.currency))
        {
            thisButton.image.color = thisButton.colors.disabledColor;
        }
        else
        {
            thisButton.image.color = thisButton.colors.normalColor;
        }
    }
}
