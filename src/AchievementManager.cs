using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class AchievementManager : MonoBehaviour
{
	public static AchievementManager Instance { get; set; }
	public Dictionary<AchievID, Achievement> achievements { get; set; }
	public void AddPerfectRace() { throw new System.NotImplementedException(); }
	public void CashEarned(long totalCash) { throw new System.NotImplementedException(); }
	public static void Create() { throw new System.NotImplementedException(); }
	public void HyperionRaceWon() { throw new System.NotImplementedException(); }
	public void Load() { throw new System.NotImplementedException(); }
	public void Save() { throw new System.NotImplementedException(); }
}
