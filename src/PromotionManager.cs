using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The offers made to the player: the starter packs, one at a time in the shop's order once the
/// tutorial is done, each for PackHours and the next PackIntervalHours after the last one ended;
/// the car of the boss last beaten in a tier; the dealer's best car for the player and the special
/// promotion of it. Saved through SaveManager.
/// </summary>
public class PromotionManager
{
	const string PrefsKey = "Promotions";
	const char SaveSeparator = ';';
	const int PackHours = 48;
	const int PackIntervalHours = 24;
	const int SpecialPromoInterval = 5;
	const int PackReminderHours = 1;

	public static PromotionManager Instance { get; private set; }

	public string currentStarterPackId { get; private set; }

	int nextPackIndex;
	/// <summary>
	/// The end of the current starter pack, or of the last one while none is offered.
	/// </summary>
	DateTime packEnd;
	int? pendingBossCarTier;

	public static void Create()
	{
		Instance = new PromotionManager();
		Instance.Load();
		AppStateEventDispatcher.WillPause += ReportPackEnd;
		AppStateEventDispatcher.WillQuit += ReportPackEnd;
	}

	/// <summary>
	/// The tier whose boss car waits to be offered; whoever shows the offer clears it.
	/// </summary>
	public int? PendingBossCarTier {
		get { return pendingBossCarTier; }
		set {
			pendingBossCarTier = value;
			Save();
		}
	}

	public int SecondsUntilCurrentPackEnd {
		get { return Mathf.Max(0, (int)(packEnd - DateTime.UtcNow).TotalSeconds); }
	}

	public bool HasStarterPackActive()
	{
		return !string.IsNullOrEmpty(currentStarterPackId);
	}

	/// <summary>
	/// Ends the offer, bought or let go; the next pack's interval counts from now.
	/// </summary>
	public void ClearStarterPack()
	{
		currentStarterPackId = null;
		packEnd = DateTime.UtcNow;
		Save();
	}

	void TryStartNextPack()
	{
		StarterPackData[] packs = GameData.instance.shopData.starterPacks;
		if (HasStarterPackActive() || !TutorialManager.Instance.IsDone() || nextPackIndex >= packs.Length ||
		    DateTime.UtcNow < packEnd.AddHours(PackIntervalHours))
			return;

		currentStarterPackId = packs[nextPackIndex++].id;
		packEnd = DateTime.UtcNow.AddHours(PackHours);
		Save();
	}

	/// <summary>
	/// The strongest car of the unlocked tiers that the dealer sells, that the player does not own
	/// and can afford and that beats the current car; null when there is none.
	/// </summary>
	public CarData GetBestNormalPromoCar()
	{
		CarData current = CarManager.Instance.CurrentPlayerCarData;
		float power = current != null ? current.stats.Power : 0f;
		CarData best = null;

		foreach (CarData car in GameData.instance.cars)
		{
			if (car.tier <= RaceManager.Instance.ClampedUnlockedTier && car.price.HasAnyPrice() && car.stats.Power > power &&
			    (int)PlayerData.Cash >= car.price.Cash && (int)PlayerData.PremiumCurrency >= car.price.PremiumCurrency &&
			    CarManager.Instance.GetPlayerCar(car.id) == null)
			{
				best = car;
				power = car.stats.Power;
			}
		}
		return best;
	}

	/// <summary>
	/// Every SpecialPromoInterval-th race of a session, when the dealer has a car for the player.
	/// </summary>
	public bool IsEligibleForSpecialPromo()
	{
		return GameSessionInfo.totalGameCount % SpecialPromoInterval == 0 && GetBestNormalPromoCar() != null;
	}

	/// <summary>
	/// The widget counts down to the starter pack's end; the notification comes PackReminderHours
	/// before it, none when less is left.
	/// </summary>
	static void ReportPackEnd()
	{
		if (!Instance.HasStarterPackActive() || Instance.SecondsUntilCurrentPackEnd <= 0)
			return;

		GraphicalNotifications.SetTimer("starterpack", "Starter pack", "Offer ended", Instance.SecondsUntilCurrentPackEnd);
		DateTime reminder = Instance.packEnd.AddHours(-PackReminderHours);
		if (Options.NotificationsEnabled && reminder > DateTime.UtcNow)
			Notifications.Instance.CreateNotification("starterpack", reminder.ToLocalTime(), "Your starter pack ends soon", "Get it before the offer is gone!");
	}

	void Save()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("pack", currentStarterPackId ?? "");
		dictionary.Add("nextPack", nextPackIndex.ToString());
		dictionary.Add("packEnd", packEnd.Ticks.ToString());
		dictionary.Add("bossCarTier", pendingBossCarTier.ToString());
		SaveManager.Instance.SetString(PrefsKey, Helper.DictionaryToString(dictionary, SaveSeparator));
	}

	/// <summary>
	/// Starts the next starter pack when one is due.
	/// </summary>
	public void Load()
	{
		Dictionary<string, string> dictionary = Helper.ParseStringToDictionary(SaveManager.Instance.GetString(PrefsKey), SaveSeparator);
		string value;
		long ticks;
		int number;

		currentStarterPackId = dictionary.TryGetValue("pack", out value) ? value : null;
		dictionary.TryGetValue("nextPack", out value);
		int.TryParse(value, out nextPackIndex);
		dictionary.TryGetValue("packEnd", out value);
		packEnd = long.TryParse(value, out ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.MinValue;
		dictionary.TryGetValue("bossCarTier", out value);
		pendingBossCarTier = int.TryParse(value, out number) ? number : (int?)null;

		TryStartNextPack();
	}
}
