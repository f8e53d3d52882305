// Stand-in for the in-app billing plug-in's PurchaseManager: no store is reachable, so it answers unpaid.
// A restore succeeds with nothing bought and a purchase fails (not canceled), unless a test recorded the
// product as bought with RecordPurchaseForTest.
using System.Collections.Generic;
using UnityEngine;

namespace Beltalix
{
	public class PurchaseManager
	{
		public delegate void PurchaseSuccessHandler(string pId, string pTransactionId);
		public delegate void PurchaseFailedHandler(bool pCanceled, string pId, string pMessage);
		public delegate void RestoreHandler(bool pSuccess);

		private static PurchaseManager _instance = new PurchaseManager();
		private static HashSet<string> _bought = new HashSet<string>();
		private static int _transactions;

		public static PurchaseManager Instance
		{
			get { return _instance; }
		}

		public static class Options
		{
			// The store's options (public key, Amazon flag): no store is here to read them.
			public static void Set(string pKey, object pValue, bool pOverwrite)
			{
			}
		}

		// For tests only: records the product as bought, as a paid purchase would.
		public static void RecordPurchaseForTest(string pProductId)
		{
			_bought.Add(pProductId);
		}

		public void RestorePurchases(RestoreHandler pCallback)
		{
			Debug.Log("PurchaseManager: restored " + _bought.Count + " purchase(s)");
			pCallback(true);
		}

		public bool HasPurchased(string pProductId)
		{
			return _bought.Contains(pProductId);
		}

		public void Purchase(string pProductId, int pQuantity, PurchaseSuccessHandler pSuccess, PurchaseFailedHandler pFailed)
		{
			if (_bought.Contains(pProductId))
			{
				pSuccess(pProductId, "test-transaction-" + (++_transactions));
			}
			else
			{
				pFailed(false, pProductId, "No payment was made: there is no store here.");
			}
		}
	}
}
