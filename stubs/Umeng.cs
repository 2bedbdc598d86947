// Stand-in for the Umeng analytics SDK: nothing leaves the machine. Each call is recorded in
// Host.AnalyticsCalls, and logged when logging is on.
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		static bool mLogEnabled;

		public static string AppKey { get; private set; }
		public static string ChannelId { get; private set; }

		protected static void Record(string call)
		{
			Host.AnalyticsCalls.Add(call);
			if (mLogEnabled) Debug.Log("Umeng " + call);
		}

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
			Record("Analytics.Start " + appKey + " " + channelId);
		}

		public static void SetLogEnabled(bool value) { mLogEnabled = value; }

		public static void onResume(string appKey, string channelId) { Record("Analytics.onResume " + appKey + " " + channelId); }

		public static void onPause() { Record("Analytics.onPause"); }

		public static void onKillProcess() { Record("Analytics.onKillProcess"); }
	}

	public class GA : Analytics
	{
		public enum PaySource { AppStore = 1, Source2 = 2 }

		public enum BonusSource { Source1 = 1, Source2 = 2 }

		public static void StartLevel(string level) { Record("GA.StartLevel " + level); }

		public static void FinishLevel(string level) { Record("GA.FinishLevel " + level); }

		public static void FailLevel(string level) { Record("GA.FailLevel " + level); }

		public static void SetUserLevel(int level) { Record("GA.SetUserLevel " + level); }

		public static void Pay(double cash, PaySource source, string item, int amount, double price)
		{
			Record("GA.Pay " + cash + " " + source + " " + item + " " + amount + " " + price);
		}

		public static void Buy(string item, int amount, double price) { Record("GA.Buy " + item + " " + amount + " " + price); }

		public static void Use(string item, int amount, double price) { Record("GA.Use " + item + " " + amount + " " + price); }

		public static void Event(string eventId) { Record("GA.Event " + eventId); }

		public static void Bonus(double coin, BonusSource source) { Record("GA.Bonus " + coin + " " + source); }

		public static void Bonus(string item, int amount, double price, BonusSource source)
		{
			Record("GA.Bonus " + item + " " + amount + " " + price + " " + source);
		}
	}
}
