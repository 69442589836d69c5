using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's career: the unlocked tier, the races won in each tier's street, ranking and boss
/// groups, the races completed of each variant, the last boss raced and the daily chase. ResultsPane
/// hands it every race it shows; a won race advances the group it belongs to, and beating a tier's
/// last boss unlocks the next tier. Saved through SaveManager.
/// </summary>
public class RaceManager
{
	const string PrefsKey = "RaceManager";
	const char SaveSeparator = ';';
	const char ListSeparator = ',';

	public static RaceManager Instance { get; private set; }

	public int UnlockedTier { get; private set; }

	/// <summary>
	/// Per group variant, the races won in each tier's group (index tier - 1). Ranking and boss races
	/// count only when won at the group's current step.
	/// </summary>
	Dictionary<RaceVariant, int[]> steps;
	/// <summary>
	/// Races completed, won or lost, by variant (index of the enum).
	/// </summary>
	int[] completed;
	string lastBossAnalyticsId;
	int? pendingDemoTier;

	/// <summary>
	/// The daily chase: its first day (in days since year 1, local time, 0 before it starts) and one
	/// bit per day won or lost (day 1 is bit 0).
	/// </summary>
	int dailyStart, dailyWon, dailyLost;

	public static void Create()
	{
		Instance = new RaceManager();
		Instance.Load();
		AppStateEventDispatcher.WillPause += ReportNextDailyRace;
		AppStateEventDispatcher.WillQuit += ReportNextDailyRace;
	}

	int TierCount {
		get { return GameData.instance.tiers.Length; }
	}

	/// <summary>
	/// UnlockedTier goes one past the last tier once its bosses are beaten; this stays within the tiers.
	/// </summary>
	public int ClampedUnlockedTier {
		get { return Mathf.Clamp(UnlockedTier, 1, TierCount); }
	}

	public int TotalStreetRacesCompleted {
		get { return completed[(int)RaceVariant.Zone]; }
	}

	public int TotalModifiedRacesCompleted {
		get { return completed[(int)RaceVariant.Modified]; }
	}

	public int TotalRacesCompleted {
		get { return completed.Sum(); }
	}

	public TierData GetTierData(int tier)
	{
		return GameData.instance.tiers[tier - 1];
	}

	public int GetStep(RaceVariant groupVariant, int tier)
	{
		return steps[groupVariant][tier - 1];
	}

	public void SetStep(RaceVariant groupVariant, int tier, int step)
	{
		steps[groupVariant][tier - 1] = step;
		Save();
	}

	/// <summary>
	/// Rates the margin of a car's sim time over the target time (negative: faster) against the
	/// tier's thresholds: up to easyTime easy, up to challengingTime challenging, up to hardTime
	/// difficult, beyond it impossible.
	/// </summary>
	public RaceDifficulty CalcRelativeDifficultyByTime(int tier, int targetTime, int simTime)
	{
		DifficultyThresholdGroup thresholds = GetTierData(tier).difficulty;
		int margin = simTime - targetTime;

		if (margin <= thresholds.easyTime)
			return RaceDifficulty.Easy;
		if (margin <= thresholds.challengingTime)
			return RaceDifficulty.Challenging;
		if (margin <= thresholds.hardTime)
			return RaceDifficulty.Difficult;
		return RaceDifficulty.Impossible;
	}

	/// <summary>
	/// The last boss race run, as "boss_tier_boss_step" counted from 1, or "none".
	/// </summary>
	public string GetLastBossAnalyticsId()
	{
		return lastBossAnalyticsId;
	}

	/// <summary>
	/// The tier that the race last completed unlocked, whose presentation is still to come; null
	/// once another race is completed.
	/// </summary>
	public int? GetLowestPendingDemoTier()
	{
		return pendingDemoTier;
	}

	public void RaceCompleted(RaceData raceData, bool playerWon)
	{
		RaceVariant variant = raceData.Variant;
		int tier = raceData.Tier;
		completed[(int)variant]++;
		pendingDemoTier = null;

		BossRaceData bossRace = raceData as BossRaceData;
		if (bossRace != null)
			lastBossAnalyticsId = "boss_" + tier + "_" + (bossRace.boss + 1) + "_" + (bossRace.step + 1);

		DailyRaceData dailyRace = raceData as DailyRaceData;
		if (dailyRace != null && dailyRace.day == RefreshDailyChase())
		{
			if (playerWon)
				dailyWon |= 1 << (dailyRace.day - 1);
			else
				dailyLost |= 1 << (dailyRace.day - 1);
		}

		if (playerWon && steps.ContainsKey(variant) && IsCurrentStep(raceData))
		{
			steps[variant][tier - 1]++;
			if (variant != RaceVariant.Zone)
				GroupAdvanced(tier, variant);
		}

		Save();
	}

	bool IsCurrentStep(RaceData raceData)
	{
		if (raceData.Variant == RaceVariant.Boss)
			return raceData == GetTierData(raceData.Tier).bossRaceGroup.GetCurrentRace();

		ProgressableRaceData ladderRace = raceData as ProgressableRaceData;
		return ladderRace == null || ladderRace.step == GetStep(raceData.Variant, raceData.Tier);
	}

	/// <summary>
	/// Beating the tier's last boss unlocks the next tier and offers the boss's car.
	/// </summary>
	void GroupAdvanced(int tier, RaceVariant variant)
	{
		TierData tierData = GetTierData(tier);
		bool rankingDone = tierData.influenceRaceGroup.CurrentStep >= tierData.influenceRaceGroup.MaxStep;
		bool bossesDone = tierData.bossRaceGroup.GetCurrentRace() == null;

		if (variant == RaceVariant.Boss && bossesDone && UnlockedTier <= tier)
		{
			UnlockedTier = tier + 1;
			if (UnlockedTier <= TierCount)
				pendingDemoTier = UnlockedTier;
			PromotionManager.Instance.PendingBossCarTier = tier;
		}

		AchievementManager.Instance.TierProgress(tier, rankingDone, bossesDone);
	}

	/// <summary>
	/// Today's day of the daily chase, from 1. A chase not started yet, or run past its last day,
	/// starts again today.
	/// </summary>
	int RefreshDailyChase()
	{
		int today = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);
		int day = today - dailyStart + 1;
		if (dailyStart == 0 || day < 1 || day > GameData.instance.dailyRaces.Length)
		{
			dailyStart = today;
			dailyWon = dailyLost = 0;
			day = 1;
			Save();
		}
		return day;
	}

	/// <summary>
	/// Won days are completed and past days not won failed; today's day is active, or active failed
	/// after a loss, and later days inactive.
	/// </summary>
	public DailyState GetDailyState(int day)
	{
		int today = RefreshDailyChase();
		int bit = 1 << (day - 1);

		if ((dailyWon & bit) != 0)
			return DailyState.Completed;
		if (day != today)
			return day < today ? DailyState.Failed : DailyState.Inactive;
		return (dailyLost & bit) != 0 ? DailyState.ActiveFailed : DailyState.Active;
	}

	public int GetCurrentDailyDay()
	{
		return RefreshDailyChase();
	}

	/// <summary>
	/// Once the daily chase has started, the next day's race comes at local midnight: a reminder then
	/// and the widget's countdown to it.
	/// </summary>
	static void ReportNextDailyRace()
	{
		if (Instance.dailyStart == 0)
			return;

		DateTime next = DateTime.Today.AddDays(1);
		GraphicalNotifications.SetTimer("daily", "Daily race", "New daily race", Mathf.CeilToInt((float)(next - DateTime.Now).TotalSeconds));
		if (Options.NotificationsEnabled)
			Notifications.Instance.CreateNotification("dailyreminder", next, "A new daily race is waiting", "Start your Engine and Race!");
	}

	void Save()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("tier", UnlockedTier.ToString());
		foreach (KeyValuePair<RaceVariant, int[]> group in steps)
			dictionary.Add(group.Key.ToString(), string.Join(ListSeparator.ToString(), group.Value));
		dictionary.Add("completed", string.Join(ListSeparator.ToString(), completed));
		dictionary.Add("lastBoss", lastBossAnalyticsId);
		dictionary.Add("daily", string.Join(ListSeparator.ToString(), dailyStart, dailyWon, dailyLost));

		SaveManager.Instance.SetString(PrefsKey, Helper.DictionaryToString(dictionary, SaveSeparator));
	}

	/// <summary>
	/// What is missing from the save, or cannot be read, starts from the beginning.
	/// </summary>
	public void Load()
	{
		UnlockedTier = 1;
		steps = new Dictionary<RaceVariant, int[]> {
			{ RaceVariant.Zone, new int[TierCount] },
			{ RaceVariant.Influence, new int[TierCount] },
			{ RaceVariant.Boss, new int[TierCount] },
		};
		completed = new int[Enum.GetValues(typeof(RaceVariant)).Length];
		lastBossAnalyticsId = "none";
		dailyStart = dailyWon = dailyLost = 0;

		string savedString = SaveManager.Instance.GetString(PrefsKey);
		if (string.IsNullOrEmpty(savedString))
			return;

		try
		{
			Dictionary<string, string> dictionary = Helper.ParseStringToDictionary(savedString, SaveSeparator);
			UnlockedTier = int.Parse(dictionary["tier"]);
			foreach (KeyValuePair<RaceVariant, int[]> group in steps)
				Helper.ParseStringToIntArray(dictionary[group.Key.ToString()], ListSeparator).CopyTo(group.Value, 0);
			Helper.ParseStringToIntArray(dictionary["completed"], ListSeparator).CopyTo(completed, 0);
			lastBossAnalyticsId = dictionary["lastBoss"];
			int[] daily = Helper.ParseStringToIntArray(dictionary["daily"], ListSeparator);
			dailyStart = daily[0];
			dailyWon = daily[1];
			dailyLost = daily[2];
		}
		catch (Exception e)
		{
			Debug.LogError("[RaceManager] Unreadable save: " + e.Message);
		}
	}
}
