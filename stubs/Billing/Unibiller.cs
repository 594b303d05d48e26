// Stand-in for Unibill's store front (Unibiller). Written from the scripts' calls (Shop_Point).
// The products come from the game's own list, Resources/products.txt beside the program: one product a line,
// its id, then its price text. No store is reached: a purchase the game starts always fails unpaid,
// and only a test completes one, through CompletePurchaseForTest.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Unibill
{
	public static class Unibiller
	{
		public static event Action<UnibillState> onBillerReady;
		public static event Action<bool> onTransactionsRestored;
		public static event Action<PurchasableItem> onPurchaseCancelled;
		public static event Action<PurchasableItem> onPurchaseFailed;
		public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

		static PurchasableItem[] items = new PurchasableItem[0];

		public static bool Initialised { get; private set; }

		public static PurchasableItem[] AllPurchasableItems { get { return items; } }

		// productsFile: the product list to read; null for Resources/products.txt beside the program.
		public static void Initialise (string productsFile = null)
		{
			string path = productsFile ?? Path.Combine(AppContext.BaseDirectory, "Resources", "products.txt");
			List<PurchasableItem> loaded = new List<PurchasableItem>();
			try
			{
				foreach (string raw in File.ReadAllLines(path))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#"))
						continue;
					int gap = line.IndexOfAny(new char[] { ' ', '\t' });
					if (gap < 0)
						throw new FormatException("no price text for product '" + line + "'");
					loaded.Add(new PurchasableItem(line.Substring(0, gap), line.Substring(gap).Trim()));
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Unibiller: cannot load the product list " + path + ": " + e.Message);
				if (onBillerReady != null)
					onBillerReady(UnibillState.CRITICAL_ERROR);
				return;
			}
			items = loaded.ToArray();
			Initialised = true;
			if (onBillerReady != null)
				onBillerReady(UnibillState.SUCCESS);
		}

		// There is no store to pay: every purchase the game starts fails.
		public static void initiatePurchase (PurchasableItem item, string developerPayload = "")
		{
			Debug.Log("Unibiller: no store, purchase of " + (item == null ? "(none)" : item.Id) + " not paid");
			if (onPurchaseFailed != null)
				onPurchaseFailed(item);
		}

		// For tests only: completes the purchase of the loaded product with this id, as a store would once paid.
		public static void CompletePurchaseForTest (string id)
		{
			PurchasableItem item = Array.Find(items, i => i.Id == id);
			if (item == null)
				throw new ArgumentException("Unibiller: no product with id '" + id + "' is loaded", "id");
			if (onPurchaseCompleteEvent != null)
				onPurchaseCompleteEvent(new PurchaseEvent(item));
		}

		public static void Reset ()
		{
			onBillerReady = null;
			onTransactionsRestored = null;
			onPurchaseCancelled = null;
			onPurchaseFailed = null;
			onPurchaseCompleteEvent = null;
			items = new PurchasableItem[0];
			Initialised = false;
		}
	}
}
