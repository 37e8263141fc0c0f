/*
 * Connects the Soomla store's events to the game. The constructor subscribes one handler for each
 * StoreEvents event it lists. Only market purchases change game state: they credit coins on
 * GameAttribute.refrence and then save. The other handlers either do nothing or write a debug line
 * when the store or the in-app billing service starts or stops.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

public class StoreEventHandler {

	/// <summary>
	/// Each construction adds another delegate to every event with +=. A second instance would
	/// therefore run onMarketPurchase a second time for each purchase and credit the coins twice.
	/// </summary>
	public StoreEventHandler() {


		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnGoodEquipped += onGoodEquipped;
		StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
        
	}

	/// <summary>
	/// Matches the purchased item's id exactly, case included, and passes the coin amount to
	/// IncreaseCoins as a string. For example, PN_03 adds "10000", and both PN_06 and PN_07 add
	/// "450000". Any other id adds nothing. payload and extra are never read.
	/// </summary>
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {

        if (pvi.ItemId == "PN_01")
        {
            GameAttribute.refrence.IncreaseCoins("1500");
        }

        else if (pvi.ItemId == "PN_02")
        {
            GameAttribute.refrence.IncreaseCoins("7000");
        }

        else if (pvi.ItemId == "PN_03")
        {
            GameAttribute.refrence.IncreaseCoins("10000");
        }

        else if (pvi.ItemId == "PN_04")
        {
            GameAttribute.refrence.IncreaseCoins("50000");
        }

        else if (pvi.ItemId == "PN_05")
        {
            GameAttribute.refrence.IncreaseCoins("130000");
        }

        else if (pvi.ItemId == "PN_06")
        {
            GameAttribute.refrence.IncreaseCoins("450000");
        }

        else if (pvi.ItemId == "PN_07")
        {
            GameAttribute.refrence.IncreaseCoins("450000");
        }

       // Runs after the whole if-chain, so the save happens for every purchase, including
       // unmatched ids, right after coins are credited.
       GameAttribute.refrence.SaveGameAttribute();
    }

	/// <summary>
	/// A refund arrives here, but no coins are taken back.
	/// </summary>
	public void onMarketRefund(PurchasableVirtualItem pvi) {


	}

	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {


	}
	
	public void onGoodEquipped(EquippableVG good) {

		
	}

	public void onGoodUnequipped(EquippableVG good) {

		
	}

	public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {

		
	}

	public void onBillingSupported() {

		
	}

	public void onBillingNotSupported() {

		
	}

	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {

		
	}

	public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {

		
	}

	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {

		
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
        
		
	}

	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
	}

	public void onRestoreTransactionsStarted() {

		
	}

	public void onRestoreTransactionsFinished(bool success) {

		
	}

	/// <summary>
	/// The three string pieces are joined into one banner message, logged under a fixed tag.
	/// </summary>
	public void onSoomlaStoreInitialized() {

		SoomlaUtils.LogDebug ("SoomlaStoreInitialized", "onSoomlaStoreInitialized ================" +
		                        "=========================================================" +
		                        "=======");
        
	}

	public void onIabServiceStarted() {
		SoomlaUtils.LogDebug ("IabServiceStarted", "onIabServiceStarted ================" +
			"=========================================================" +
			"=======");
	}

	public void onIabServiceStopped() {
		SoomlaUtils.LogDebug ("IabServiceStopped", "onIabServiceStopped ================" +
			"=========================================================" +
			"=======");
	}
}
