/*
 * Sells skill levels. A release emits a buy invoice, and accepting it in experience raises the
 * skill on the good prefab and counts the purchase, while a nanometal payment only unlocks the
 * item. Every accepted buy invoice saves the game.
 */
using UnityEngine;

public class BuySkillButton : ShopButton 
{
    private BaseSkill targetSkill;
    private SaveLoad saveLoad;

    protected override void Awake()
    {
        base.Awake();
        targetSkill = good.GetComponent<BaseSkill>();
        saveLoad = GameObject.Find("GameManager").GetComponent<SaveLoad>();
    }

    public override void OnControlUp()
    {
        EmitInvoice(shopItem, shopItem.actualPrice.value, shopItem.actualPrice.currency, InvoiceType.Buy);
    }
    
    protected override void OnAcceptInvoice(Invoice invoice)
    {
        ShopItem _shopItem = (ShopItem)invoice.item;

        if (invoice.type == InvoiceType.Buy)
        {
            if (invoice.currency == Currency.Experience)
            {
                targetSkill.SkillUp();
                _buyCount ++;
            }
            else if (invoice.currency == Currency.Nanometal)
            {
                _shopItem.locked = false;
            }

            saveLoad.SaveGame();
        }
    }

    protected override bool CheckForBuyLimit()
    {

        // A buyLimit of 0 or less means unlimited; with buyLimit 3 the third purchase makes this
        // return false.
        if (buyLimit>0 && buyLimit == _buyCount)
        {
            return false;
        }

        return true;
    }

}
