using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MenuControl : MonoBehaviour
{
	public static bool InputEnabled { get; set; }
	public static bool InputSuppressed { get; set; }
	public static bool InputSuppressedByLoader { get; set; }
	public DailyPane dailyPane { get; set; }
	public DealerPane dealerPane { get; set; }
	public PaneType forceNextPane { get; set; }
	public static MenuControl instance { get; set; }
	public NotificationsPromptWindow notifPromptWindow { get; set; }
	public RankingWindow rankingWindow { get; set; }
	public RaterWindow raterWindow { get; set; }
	public void AwardPendingLevels() { throw new System.NotImplementedException(); }
	public void GoBack() { throw new System.NotImplementedException(); }
	public void GoBackTo(PaneType pane) { throw new System.NotImplementedException(); }
	public void GoRace() { throw new System.NotImplementedException(); }
	public void GoRace(RaceData raceData) { throw new System.NotImplementedException(); }
	public void RemovePane(PaneType type) { throw new System.NotImplementedException(); }
	public void ShowCustomize() { throw new System.NotImplementedException(); }
	public void ShowPane(PaneType pane, bool arg1) { throw new System.NotImplementedException(); }
	public void ShowPendingBossCar() { throw new System.NotImplementedException(); }
	public void ShowUpgrades() { throw new System.NotImplementedException(); }
	public void ShowUpgrades(string carId, UpgradeType upgradeType, int upgradeLevel) { throw new System.NotImplementedException(); }
}
