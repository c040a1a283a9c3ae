/*
 * Connects the Soomla store to the game. On start it registers event handlers, initializes the
 * store with the NanometalsPacks catalog and, on the first run, sends the Player a starting
 * balance. Balance changes are pushed to the Player component. The buy, give and take methods
 * forward to StoreInventory using item ids from that catalog.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Source.Scripts.StoreTools;
using Soomla;
using Soomla.Store;

public class StoreManager : MonoBehaviour {
	
	private static bool isInitialized = false;
	private static StoreManager storeManager;

    public PlayerPrefKeys firstRunKey = PlayerPrefKeys.FirstRun_v1_0;

	public int initNanometals = 5;

	// Use this for initialization
	void Start () {
		// isInitialized becomes true only in the store-initialized callback, so this guard skips
		// setup only once that event has fired.
		if (!isInitialized) {
			StoreEvents.OnSoomlaStoreInitialized += this.onSoomlaStoreInitialized;
			StoreEvents.OnCurrencyBalanceChanged += this.onCurrencyBalanceChanged;
			StoreEvents.OnMarketPurchase += this.onMarketPurchase;

		    SoomlaStore.Initialize(new NanometalsPacks());

		    // The key is the enum member's name; 0 means the flag was never written, so switching
		    // to a new key value makes every install count as a first run again.
		    int isFirstRun = PlayerPrefs.GetInt(firstRunKey.ToString(), 0);

            if (isFirstRun == 0)
		    {
                PlayerPrefs.SetInt(firstRunKey.ToString(), 1);
                PlayerPrefs.Save();

                // DontRequireReceiver stops SendMessage from reporting an error when no component
                // on Player handles SetBalance.
                GameObject.Find("Player").SendMessage("SetBalance",new Message(gameObject,new Sum(initNanometals,Currency.Nanometal)),SendMessageOptions.DontRequireReceiver);
            }
		}
	}
	
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
		// A new wallet reads the store again, so the Player sees the new balance.
		GameObject.Find("Player").GetComponent<Player>().InitBalance(new Sum(balance, Currency.Nanometal));
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
	}

	public void onSoomlaStoreInitialized() {
		isInitialized = true;
		storeManager = this;
	}

	/// <summary>
	/// Returns null until the store-initialized event has fired.
	/// </summary>
	public StoreManager getInstance() {
		return storeManager;
	}

	public void buy_5nm() {
		StoreInventory.BuyItem("NM_5_PACK");
	}

	public void buy_15nm() {
	    StoreInventory.BuyItem("NM_15_PACK");
    }

	public void buy_60nm() {
	    StoreInventory.BuyItem("NM_60_PACK");
    }

	public void buy_150nm() {
	    StoreInventory.BuyItem("NM_150_PACK");
    }

	public int getNanometalBalance() {
		return StoreInventory.GetItemBalance("currency_nanometals");
	}

	public void giveNanometals(int value) {
		StoreInventory.GiveItem("currency_nanometals", value);
	}

	public void takeNanometals(int value) {
		StoreInventory.TakeItem("currency_nanometals", value);
	}
}
