using UnityEngine;

/// <summary>
/// The career map of one unlocked tier, the highest at first: its street races by rank, its modified
/// race, its ranking ladder in the RankingWindow, whose button runs the tier's next ranking race, and
/// its current boss in the boss box. Every race starts through MenuControl.GoRace.
/// </summary>
public class MapPane : Pane
{
	public StringLabel nameDisplay;
	public SpriteRenderer tierPic;
	public GameObject prevTierButton;
	public GameObject nextTierButton;
	public BossBox bossBox;

	int tier;

	TierData Data {
		get { return RaceManager.Instance.GetTierData(tier); }
	}

	public override void Init()
	{
		tier = RaceManager.Instance.ClampedUnlockedTier;
	}

	/// <summary>
	/// Once every boss is beaten the box shows the last one defeated.
	/// </summary>
	public override void Refresh()
	{
		BossRaceGroup bosses = Data.bossRaceGroup;
		bool bossLeft = bosses.GetCurrentRace() != null;
		int boss = Mathf.Min(bosses.CurrentBoss, bosses.bossPicIds.Length - 1);
		BossCompletion completion = bosses.GetCurrentBossCompletion();

		nameDisplay.RefreshWithId(bosses.MapNameId);
		tierPic.sprite = MenuSprites.GetTierSprite(tier);
		prevTierButton.SetActive(tier > 1);
		nextTierButton.SetActive(tier < RaceManager.Instance.ClampedUnlockedTier);

		bossBox.activeGroup.SetActive(bossLeft);
		bossBox.defeatGroup.SetActive(!bossLeft);
		bossBox.spriteBoss.sprite = MenuSprites.GetSmallCharacterSprite(bosses.bossPicIds[boss]);
		bossBox.spriteBossName.sprite = MenuSprites.GetCharacterNameSprite(bosses.bossPicIds[boss]);
		bossBox.bossCarName.SetText(CarManager.Instance.GetCar(bosses.CarIdFromBoss(boss)).displayName);
		bossBox.checkboxGroup.Set(completion.totalSteps, completion.currentStep);
	}

	void PrevTierAction()
	{
		MoveTier(-1);
	}

	void NextTierAction()
	{
		MoveTier(1);
	}

	void MoveTier(int step)
	{
		tier = Mathf.Clamp(tier + step, 1, RaceManager.Instance.ClampedUnlockedTier);
		Refresh();
	}

	void AmateurAction()
	{
		MenuControl.instance.GoRace(Data.zoneRaceGroup.GetRace(ZoneRaceData.Rank.Amateur));
	}

	void RookieAction()
	{
		MenuControl.instance.GoRace(Data.zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie));
	}

	void ModifiedAction()
	{
		MenuControl.instance.GoRace(Data.modifiedRace);
	}

	/// <summary>
	/// The ladder as it stands, with the player below the next opponent.
	/// </summary>
	void RankingAction()
	{
		RankingWindow rankingWindow = MenuControl.instance.rankingWindow;
		rankingWindow.SetForTier(tier, false);
		rankingWindow.SetButtonAction(RankingRace);
		rankingWindow.Show();
	}

	/// <summary>
	/// A finished ladder has no race left.
	/// </summary>
	void RankingRace()
	{
		InfluenceRaceGroup ranking = Data.influenceRaceGroup;
		if (ranking.CurrentStep < ranking.MaxStep)
			MenuControl.instance.GoRace(ranking.races[ranking.CurrentStep]);
	}

	void BossAction()
	{
		BossRaceData race = Data.bossRaceGroup.GetCurrentRace();
		if (race != null)
			MenuControl.instance.GoRace(race);
	}
}
