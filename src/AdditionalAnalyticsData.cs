/*
 * Keeps five analytics counters as PlayerPrefs integers, one key per property, read through Get
 * and written through Set.
 */
using UnityEngine;

/// <summary>
/// Counters reported with analytics events, kept across runs in PlayerPrefs.
/// </summary>
public static class AdditionalAnalyticsData
{
	public static int TotalRefillsBought { get { return Get("aa_refills"); } set { Set("aa_refills", value); } }
	public static int TotalShopVisits { get { return Get("aa_shopvisits"); } set { Set("aa_shopvisits", value); } }
	public static int TotalStarterPacksPurchases { get { return Get("aa_starterpacks"); } set { Set("aa_starterpacks", value); } }
	public static int timesRepeatedFirstOpponentRace { get { return Get("aa_repeatopponent"); } set { Set("aa_repeatopponent", value); } }
	public static int timesRepeatedFirstSoloRace { get { return Get("aa_repeatsolo"); } set { Set("aa_repeatsolo", value); } }

	static int Get(string key)
	{
		// A key never set reads as 0, so every counter starts at zero.
		return PlayerPrefs.GetInt(key);
	}

	static void Set(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		// Writes prefs to disk on every change, so each increment costs a save.
		PlayerPrefs.Save();
	}
}
