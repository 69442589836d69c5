using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceManager : MonoBehaviour
{
	public int ClampedUnlockedTier { get; set; }
	public static RaceManager Instance { get; set; }
	public int TotalModifiedRacesCompleted { get; set; }
	public int TotalStreetRacesCompleted { get; set; }
	public int UnlockedTier { get; set; }
	public RaceDifficulty CalcRelativeDifficultyByTime(int tier, int targetTime, int simTime) { throw new System.NotImplementedException(); }
	public static void Create() { throw new System.NotImplementedException(); }
	public string GetLastBossAnalyticsId() { throw new System.NotImplementedException(); }
	public int? GetLowestPendingDemoTier() { throw new System.NotImplementedException(); }
	public TierData GetTierData(int tier) { throw new System.NotImplementedException(); }
	public void Load() { throw new System.NotImplementedException(); }
}
