using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's statistics from ProfileData, the best quarter and half mile times overall and in
/// each tier, and a row for each owned car with its rating and best quarter mile time, the rows
/// placed rowSpacing apart down from carList. Its buttons open the game services' leaderboards and
/// achievements, signing in first when needed.
/// </summary>
public class ProfilePane : Pane
{
	public TextMesh distanceDisplay, cashDisplay, premiumDisplay, fuelDisplay, boostsDisplay;
	public TextMesh earlyShiftsDisplay, perfectShiftsDisplay, lateShiftsDisplay;
	public TextMesh carCashDisplay, carPremiumDisplay, upgradeCashDisplay, upgradePremiumDisplay;
	public ProfileTierItem overallItem;
	public ProfileTierItem[] tierItems;
	public ProfileCarItem carItemPrefab;
	public Transform carList;
	public float rowSpacing = 100f;

	readonly List<ProfileCarItem> carItems = new List<ProfileCarItem>();

	public override void Refresh()
	{
		distanceDisplay.text = ProfileData.TotalDistance.ToString("n2", FormatHelper.numberFormatter);
		cashDisplay.text = Format(ProfileData.TotalCash);
		premiumDisplay.text = Format(ProfileData.TotalPremium);
		fuelDisplay.text = Format(ProfileData.TotalUsedFuel);
		boostsDisplay.text = Format(ProfileData.TotalUsedBoosts);
		earlyShiftsDisplay.text = Format(ProfileData.TotalEarlyShifts);
		perfectShiftsDisplay.text = Format(ProfileData.TotalPerfectShifts);
		lateShiftsDisplay.text = Format(ProfileData.TotalLateShifts);
		carCashDisplay.text = Format(ProfileData.TotalCarCash);
		carPremiumDisplay.text = Format(ProfileData.TotalCarPremium);
		upgradeCashDisplay.text = Format(ProfileData.TotalUpgradeCash);
		upgradePremiumDisplay.text = Format(ProfileData.TotalUpgradePremium);

		SetTimes(overallItem, ProfileData.overallBestTime);
		for (int i = 0; i < tierItems.Length; i++)
			SetTimes(tierItems[i], ProfileData.tierBestTimes[i]);

		foreach (ProfileCarItem item in carItems)
			Destroy(item.gameObject);
		carItems.Clear();
		foreach (CarData car in GameData.instance.cars)
		{
			PlayerCar owned = CarManager.Instance.GetPlayerCar(car.id);
			if (owned == null)
				continue;

			ProfileCarItem item = CreationHelper.SpawnLocal<ProfileCarItem>(carItemPrefab, carList);
			item.transform.localPosition = new Vector3(0f, -carItems.Count * rowSpacing, 0f);
			item.Set(car.displayName, owned.GetParams().Rating.ToString(), FormatTime(owned.bestTimes.BestQuarterTime));
			carItems.Add(item);
		}
	}

	void LeaderboardsAction()
	{
		GameServices.ShowLeaderboards();
	}

	void AchievementsAction()
	{
		GameServices.ShowAchievements();
	}

	static string Format(long total)
	{
		return total.ToString("n0", FormatHelper.numberFormatter);
	}

	static void SetTimes(ProfileTierItem item, BestTimePair times)
	{
		item.SetTimes(FormatTime(times.BestQuarterTime), FormatTime(times.BestHalfTime));
	}

	/// <summary>
	/// A time not set yet shows as a dash.
	/// </summary>
	static string FormatTime(int time)
	{
		return time > 0 ? time.FormatTimeMillis(true) : "-";
	}
}
