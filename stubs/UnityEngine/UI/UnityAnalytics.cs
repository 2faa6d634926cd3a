// Stand-in for Unity Analytics (UnityEngine.Cloud.Analytics): each call logs what it is sent through Debug.Log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		NotInitialized,
		AnalyticsDisabled,
		TooManyItems,
		SizeLimitReached,
		TooManyRequests,
		InvalidData,
		UnsupportedPlatform
	}

	public static class UnityAnalytics
	{
		static string _appId;

		public static AnalyticsResult StartSDK(string appId)
		{
			_appId = appId;
			Debug.Log("UnityAnalytics.StartSDK " + appId);
			return AnalyticsResult.Ok;
		}

		/// <summary>
		/// This never returns TooManyItems or SizeLimitReached, because the event data is not
		/// checked.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
			Debug.Log("UnityAnalytics.CustomEvent " + customEventName + " {" + data + "}");
			return _appId == null ? AnalyticsResult.NotInitialized : AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
		{
			return Transaction(productId, amount, currency, null, null);
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Debug.Log("UnityAnalytics.Transaction " + productId + " " + amount + " " + currency + (receiptPurchaseData == null ? "" : " receipt=" + receiptPurchaseData + " signature=" + signature));
			return _appId == null ? AnalyticsResult.NotInitialized : AnalyticsResult.Ok;
		}
	}
}
