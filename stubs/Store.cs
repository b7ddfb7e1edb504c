// Stand-in for the SOOMLA store: no market; it answers unpaid. BuyItem buys nothing and raises no
// purchase, and a balance is 0 unless a caller sets it in StoreInventory.balances.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class PurchasableVirtualItem
	{
		public string Name, Description, ItemId;
		public PurchaseType PurchaseType;
	}

	public class VirtualGood : PurchasableVirtualItem { }

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public interface IStoreAssets
	{
		VirtualGood[] GetGoods();
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
	}

	public static class SoomlaStore
	{
		public static VirtualGood[] goods;

		public static void Initialize(IStoreAssets assets)
		{
			goods = assets.GetGoods();
			StoreEvents.OnSoomlaStoreInitialized?.Invoke();
		}

		/// <summary>
		/// This is empty here; in SOOMLA it starts the billing service in the background.
		/// </summary>
		public static void StartIabServiceInBg() { }
	}

	public static class StoreInventory
	{
		public static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static void BuyItem(string itemId) => Debug.Log("store: " + itemId + " not paid, nothing bought");
		public static int GetItemBalance(string itemId) => balances.TryGetValue(itemId, out var b) ? b : 0;
	}
}
