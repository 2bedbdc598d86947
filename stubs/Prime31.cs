// Stand-in for the Prime31 IAP billing plugin: no store is reached. Every purchase answers unpaid,
// unless a test's own call has marked that product paid with IAP.SetPaidForTest.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
	}

	public static class IAP
	{
		static readonly HashSet<string> mPaidByTest = new HashSet<string>();

		/// <summary>Test-only: the store answers this product as paid from now on.</summary>
		public static void SetPaidForTest(string productId) { mPaidByTest.Add(productId); }

		/// <summary>Host.NewScene drops the marks, so a mark never outlives the test that made it.</summary>
		internal static void ClearPaidForTest() { mPaidByTest.Clear(); }

		public static void init(string androidPublicKey) { }

		/// <summary>The stand-in store offers no products.</summary>
		public static void requestProductData(string[] androidProductIds, string[] iosProductIds, Action<List<IAPProduct>> completionHandler)
		{
			completionHandler(new List<IAPProduct>());
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			bool paid = mPaidByTest.Contains(productId);
			completionHandler(paid, paid ? null : "No store is connected: " + productId + " was not paid.");
		}

		/// <summary>Nothing was bought through a store, so nothing is restored.</summary>
		public static void restoreCompletedTransactions(Action<string> completionHandler) { }
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj);
		}
	}
}
