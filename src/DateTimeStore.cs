using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Named dates that the real-time timers keep across runs, stored as UTC ticks in one PlayerPrefs
/// entry. Init reads them back at start-up.
/// </summary>
public static class DateTimeStore
{
	private const string PrefsKey = "DateTimes";

	private static Dictionary<string, string> dates = new Dictionary<string, string>();

	public static void Init()
	{
		string saved = PlayerPrefs.GetString(PrefsKey);
		dates = string.IsNullOrEmpty(saved) ? new Dictionary<string, string>() : JsonMapper.ToObject<Dictionary<string, string>>(saved);
	}

	public static DateTime? Get(string key)
	{
		string ticks;
		if (dates.TryGetValue(key, out ticks))
			return new DateTime(long.Parse(ticks), DateTimeKind.Utc);
		return null;
	}

	public static void Set(string key, DateTime date)
	{
		dates[key] = date.ToUniversalTime().Ticks.ToString();
		Save();
	}

	public static void Remove(string key)
	{
		if (dates.Remove(key))
			Save();
	}

	private static void Save()
	{
		PlayerPrefs.SetString(PrefsKey, JsonMapper.ToJson(dates));
		PlayerPrefs.Save();
	}
}
