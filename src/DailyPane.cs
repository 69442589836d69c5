using System;
using UnityEngine;

/// <summary>
/// The daily chase: one row per daily race, in the state RaceManager gives its day, the rows placed
/// rowSpacing apart down from listParent. Pressing today's row starts its race. After a won daily
/// race, the next showing stamps today's row busted.
/// </summary>
public class DailyPane : Pane
{
	public Transform listParent;
	public float rowSpacing = 150f;

	DailyListItem[] items;
	bool animateBusted;

	public override void Init()
	{
		base.Init();

		DailyRaceData[] races = GameData.instance.dailyRaces;
		items = new DailyListItem[races.Length];
		for (int i = 0; i < races.Length; i++)
		{
			items[i] = DailyListItem.CreateDaily();
			items[i].transform.SetParent(listParent, false);
			items[i].transform.localPosition = new Vector3(0f, -i * rowSpacing, 0f);
			items[i].SetAction(ItemPressed);
			items[i].SetDaily(races[i], RaceManager.Instance.GetDailyState(races[i].day));
		}
	}

	public override void Refresh()
	{
		base.Refresh();

		DailyRaceData[] races = GameData.instance.dailyRaces;
		int today = RaceManager.Instance.GetCurrentDailyDay();
		for (int i = 0; i < races.Length; i++)
		{
			DailyState state = RaceManager.Instance.GetDailyState(races[i].day);
			if (animateBusted && races[i].day == today && state == DailyState.Completed)
				items[i].SetAnimatedBusted();
			else
				items[i].RefreshCompletion(state);
		}
		animateBusted = false;
	}

	public void SetForAnimation()
	{
		animateBusted = true;
	}

	void ItemPressed(ButtonListItem.Type type, string itemId)
	{
		DailyRaceData race = Array.Find(GameData.instance.dailyRaces, r => r.day.ToString() == itemId);
		DailyState state = RaceManager.Instance.GetDailyState(race.day);
		if (state == DailyState.Active || state == DailyState.ActiveFailed)
			MenuControl.instance.GoRace(race);
	}
}
