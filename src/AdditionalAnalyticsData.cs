using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class AdditionalAnalyticsData
{
	public static int TotalRefillsBought { get; set; }
	public static int TotalShopVisits { get; set; }
	public static int TotalStarterPacksPurchases { get; set; }
	public static int timesRepeatedFirstOpponentRace { get; set; }
	public static int timesRepeatedFirstSoloRace { get; set; }
}
