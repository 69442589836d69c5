/*
 * Plays parts of the career through the real game objects on the test engine, one flow per test.
 * Each test calls Boot first to set up the game's globals. Results tests then stage a finished
 * race in Race.current with SetRace, and only after that call OpenMenu, which spawns the menu
 * prefabs and runs two frames; by then the tests expect the race to be paid and counted. Flows
 * move on by running frames, or by Invoke with a zero delay on the method a button would call,
 * followed by a frame so the scheduled call runs. Other tests drive the managers directly and read
 * back their steps, states and flags.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class CareerTests : GameTest
{
	/// <summary>
	/// Receives a MenuButton's call by its method name, "Pressed", and counts it, so the tutorial
	/// test can tell a blocked press from one that got through.
	/// </summary>
	class Target : MonoBehaviour
	{
		public int presses;

		void Pressed()
		{
			presses++;
		}
	}

	/// <summary>
	/// Global.Init runs before Global.LateInit, and the MenuAudio prefab is loaded from Resources
	/// and spawned alongside them.
	/// </summary>
	static void Boot()
	{
		Global.Init();
		Global.LateInit();
		Object.Instantiate(Resources.Load<MenuAudio>("Prefabs/MenuAudio"));
	}

	/// <summary>
	/// Formats an amount with the game's number formatter, so expected amounts can be compared with
	/// the results counters' texts string for string.
	/// </summary>
	static string Cash(int value)
	{
		return value.ToString("n0", FormatHelper.numberFormatter);
	}

	// A race run in car "1" with decal "2" (a 20 cash bonus), or in the daily race's car: two perfect
	// shifts and a perfect start, a second ahead of the opponent or behind it.
	static void SetRace(RaceData raceData, bool won)
	{
		CarManager.Instance.BuyCar("1", true);
		CarManager.Instance.CurrentPlayerCarId = "1";
		CarParams car = CarManager.Instance.CurrentPlayerCar.GetParams();
		car.decalId = "2";
		// The daily race is staged without the car's parameters, and the daily test's expected pay
		// leaves out the decal's 20.
		if (raceData is DailyRaceData)
			Race.SetNewDailyRace(raceData);
		else
			Race.SetNew(raceData, car);
		// A win is 15000 ms against the opponent's 16000, one second ahead. A loss is 17000, 1000
		// ms or 6.25% slower, which is past the five percent line the street test relies on.
		Race.current.SetPlayerResult(new Race.Result { timeMillis = won ? 15000 : 17000, perfectShifts = 2, perfectStart = true });
		Race.current.SetOpponentResult(new Race.Result { timeMillis = 16000 });
	}

	// The menu as it opens after the race.
	static MenuControl OpenMenu()
	{
		Object.Instantiate(Resources.Load<Menu.PlayerInfo.InfoBar>("Prefabs/InfoBar"));
		MenuControl menu = Object.Instantiate(Resources.Load<MenuControl>("Prefabs/Menu"));
		// Two frames at the default 1/30 s; the tests expect the results to be processed by the
		// end of them.
		RunFrames(2);
		return menu;
	}

	static MenuControl OpenResults(RaceData raceData, bool won)
	{
		SetRace(raceData, won);
		return OpenMenu();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StreetRaceResultsPayOnceRecordTheTimeAndAdvanceTheStreetGroupOnAWin(bool won)
	{
		Boot();
		RaceData street = RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Amateur);
		int cash = PlayerData.Cash;
		int baseCash = won ? street.winReward.Cash : street.loseReward.Cash;
		// With a base reward B, a shift bonus S and a start bonus T, a win pays B + 2S + T + 20
		// and a loss pays B + 2S + T, since only a win adds the decal's 20.
		int paid = baseCash + 2 * street.idealShiftCashBonus + street.idealStartCashBonus + (won ? 20 : 0);

		// The results show past the tutorial, with the dream car as the current car.
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		SetRace(street, won);
		// The dream car is made current after the race is staged, so the race still runs in car
		// "1". The test expects CarOfYourDreams to unlock only on a win.
		CarManager.Instance.BuyCar("51", true);
		CarManager.Instance.CurrentPlayerCarId = "51";
		MenuControl menu = OpenMenu();
		Assert.Equal(cash + paid, (int)PlayerData.Cash);
		Assert.Equal(won, AchievementManager.Instance.achievements[AchievID.CarOfYourDreams].unlocked);
		// A loss by over five percent offers upgrades rather than the mechanic's boost.
		Assert.Equal(!won, menu.resultsPane.buttons.upgradeIcon.activeSelf);
		// Slot 0 holds tier 1's best times, and the staged time is recorded whether the race was
		// won or lost.
		Assert.Equal(won ? 15000 : 17000, ProfileData.tierBestTimes[0].BestQuarterTime);
		// A win moves the street group from step 0 to step 1 and a loss leaves it at 0, yet both
		// count as one completed street race.
		Assert.Equal(won ? 1 : 0, RaceManager.Instance.GetTierData(1).zoneRaceGroup.CurrentStep);
		Assert.Equal(1, RaceManager.Instance.TotalStreetRacesCompleted);
		Assert.Equal(won ? 0 : 1, GameSessionInfo.totalLoseCount);

		// The counters roll up; skipping shows their totals at once.
		ResultsRewards rewards = menu.resultsPane.rewardDisplays;
		// Right after opening, the base cash counter has not reached its total yet.
		Assert.NotEqual(Cash(baseCash), rewards.baseCashDisplay.text);
		RunFrames(15);
		// Fifteen frames, half a second in, the roll-up still holds input back; PrepareToHide then
		// jumps every counter to its total.
		Assert.True(MenuControl.InputSuppressed);
		menu.resultsPane.PrepareToHide();
		Assert.Equal(Cash(baseCash), rewards.baseCashDisplay.text);
		Assert.Equal(Cash(won ? 20 : 0), rewards.decalCashDisplay.text);

		// Showing the pane a second time must not pay or count the race again, so cash and the
		// street race count stay where the first showing left them.
		menu.resultsPane.Show();
		RunFrames(2);
		Assert.Equal(cash + paid, (int)PlayerData.Cash);
		Assert.Equal(1, RaceManager.Instance.TotalStreetRacesCompleted);
	}

	// A car rated over the modified race's limit is fitted down in the quick upgrades window, races on
	// those levels, and has its own upgrades back once the race, counted as modified, is over.
	[Fact]
	public void ModifiedRaceFromTheMapRacesOnQuickUpgradesThenRestoresTheCar()
	{
		Boot();
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		CarManager.Instance.BuyCar("1", true);
		PlayerCar car = CarManager.Instance.CurrentPlayerCar;
		// Level 3 on every upgrade lifts car "1" above the modified race's opponent rating, which
		// the window then has to bring down.
		foreach (UpgradeType type in PlayerCar.UpgradeTypes)
		{
			car.upgradeStatuses[type].UnlockedLevel = 3;
			car.SetUsedUpgradeStage(type, 3);
		}
		MenuControl menu = Object.Instantiate(Resources.Load<MenuControl>("Prefabs/Menu"));
		QuickUpgradesWindow window = menu.quickUpgradesWindow;
		RunFrames(2);
		RaceData race = RaceManager.Instance.GetTierData(1).modifiedRace;
		Assert.True(car.GetParams().Rating > race.opponent.rating);

		menu.ShowMap();
		// The map's modified race action opens the quick upgrades window rather than a race, so
		// Race.current is still null after the frame.
		menu.mapPane.Invoke("ModifiedAction", 0f);
		RunFrames(1);
		Assert.True(window.IsActive() && Race.current == null);
		// The race button's animator stays stopped while the fitted car is still over the limit.
		Assert.Equal(0f, window.raceButton.animator.speed);
		foreach (UpgradeType type in PlayerCar.UpgradeTypes)
			window.items[type][0].Invoke("ClickAction", 0f);
		RunFrames(1);
		Assert.Equal(1f, window.raceButton.animator.speed);

		window.Invoke("RaceAction", 0f);
		RunFrames(1);
		Assert.Same(race, Race.current.raceData);
		// The race runs on the fitted parameters, at or under the opponent's rating, and the race
		// loader is up.
		Assert.True(Race.current.playerCarParams.Rating <= race.opponent.rating);
		Assert.NotNull(RaceLoader.instance);

		// Ends the race as a win, 15000 against 16000, and goes back to the Menu scene as the game
		// does after a race.
		Race.current.SetPlayerResult(new Race.Result { timeMillis = 15000 });
		Race.current.SetOpponentResult(new Race.Result { timeMillis = 16000 });
		SceneManager.LoadScene("Menu");
		menu = OpenMenu();
		Assert.Equal(1, RaceManager.Instance.TotalModifiedRacesCompleted);
		// While the results show, the engine is still at the fitted level 0. Leaving them through
		// PrepareToHide and GoBack puts back level 3.
		Assert.Equal(0, car.GetParams().upgradeLevels.engine);
		menu.resultsPane.PrepareToHide();
		menu.GoBack();
		Assert.Equal(3, car.GetParams().upgradeLevels.engine);
	}

	[Fact]
	public void WonRankingRaceShowsTheRankingWindowAfterTheResultsAndAdvancesTheLadder()
	{
		Boot();
		InfluenceRaceGroup ranking = RaceManager.Instance.GetTierData(1).influenceRaceGroup;

		// Winning ranking race 0 moves the ladder from step 0 to 1, but the ranking window waits
		// until the results are done.
		MenuControl menu = OpenResults(ranking.races[0], true);
		Assert.Equal(1, ranking.CurrentStep);
		Assert.False(menu.rankingWindow.IsActive());

		// 8 * 30 frames at 1/30 s is eight seconds of results.
		RunFrames(8 * 30);
		Assert.True(menu.rankingWindow.IsActive());
	}

	[Fact]
	public void BeatingTheLastBossOfTierOneUnlocksTierTwoAndOffersTheBossCar()
	{
		Boot();
		BossRaceGroup bosses = RaceManager.Instance.GetTierData(1).bossRaceGroup;
		// Sets the step to the index of the group's last race, so GetCurrentRace returns the last
		// boss.
		bosses.CurrentTotalStep = bosses.races.Length - 1;
		SetRace(bosses.GetCurrentRace(), true);

		// The boss screen shows the won race before the results count it: the last boss's second box.
		BossMenuLoader bossScreen = Object.Instantiate(Resources.Load<BossMenuLoader>("Prefabs/AfterBossLoader"));
		// Sixty frames, two seconds, let the boss screen build its boxes.
		RunFrames(60);
		CheckboxGroup steps = bossScreen.tierBossProgress.bossBoxes[1].checkboxGroup;
		// Box 1 is the second boss. Two of its three checkboxes show and only the first is ticked,
		// because the results have not counted the win yet.
		Assert.Equal(new[] { true, true, false }, steps.checkboxes.Select(box => box.activeSelf));
		Assert.Equal(new[] { true, false, false }, steps.checkmarks.Select(mark => mark.enabled));
		Assert.Equal(StringManager.Get("boss_1_2_win"), bossScreen.descriptionDisplay.GetComponent<SpritableTextMeshPro>().tmPro.text);
		bossScreen.Invoke("ContinueAction", 0f);
		RunFrames(1);
		// ContinueAction moves to the Menu scene, and the OpenMenu that follows counts the won
		// race.
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);

		OpenMenu();
		// Only once the race is counted is tier 2 unlocked and pending as a demo tier, with the
		// tier 1 boss car on offer.
		Assert.Equal(2, RaceManager.Instance.UnlockedTier);
		Assert.Equal(2, RaceManager.Instance.GetLowestPendingDemoTier());
		Assert.Equal(1, PromotionManager.Instance.PendingBossCarTier);
		Assert.True(AchievementManager.Instance.achievements[AchievID.DocksBossBattlesCompleted].unlocked);
	}

	[Fact]
	public void OnlyAWinAtTheGroupsCurrentStepAdvancesItAndTheCareerIsSaved()
	{
		Boot();
		TierData tier = RaceManager.Instance.GetTierData(1);
		// A win at ranking step 1 while the group is at step 0, and a boss loss, both leave
		// progress at 0. The boss loss still sets the last boss analytics id.
		RaceManager.Instance.RaceCompleted(tier.influenceRaceGroup.races[1], true);
		RaceManager.Instance.RaceCompleted(tier.bossRaceGroup.races[0], false);
		Assert.Equal(0, tier.influenceRaceGroup.CurrentStep);
		Assert.Equal(0, tier.bossRaceGroup.CurrentTotalStep);
		Assert.Equal("boss_1_1_1", RaceManager.Instance.GetLastBossAnalyticsId());

		RaceManager.Instance.RaceCompleted(tier.influenceRaceGroup.races[0], true);
		RaceManager.Instance.RaceCompleted(tier.bossRaceGroup.races[0], true);
		// Both groups are now at step 1, and no demo tier is pending because tier 2 is still
		// locked.
		Assert.Null(RaceManager.Instance.GetLowestPendingDemoTier());

		// Re-creating the manager must find both steps at 1 and the unlocked tier unchanged, which
		// is what the test's name asks of the save.
		RaceManager.Create();
		Assert.Equal(1, tier.influenceRaceGroup.CurrentStep);
		Assert.Equal(1, tier.bossRaceGroup.CurrentTotalStep);
		Assert.Equal(1, RaceManager.Instance.UnlockedTier);
	}

	[Theory]
	[InlineData(15300, RaceDifficulty.Easy)]
	[InlineData(15750, RaceDifficulty.Challenging)]
	[InlineData(16250, RaceDifficulty.Difficult)]
	[InlineData(16251, RaceDifficulty.Impossible)]
	public void DifficultyRatesTheSimTimeAgainstTheTiersMargins(int simTime, RaceDifficulty difficulty)
	{
		Boot();
		// Against a reference of 15900 ms, 15300 is 600 ms faster, 15750 is 150 ms faster, 16250
		// is 350 ms slower and 16251 one more. The last two case rows pin the edge between
		// Difficult and Impossible in tier 1 at 350 ms over.
		Assert.Equal(difficulty, RaceManager.Instance.CalcRelativeDifficultyByTime(1, 15900, simTime));
	}

	[Fact]
	public void WonDailyRaceLeadsToTheChaseWithTodaysRowBusted()
	{
		Boot();
		DailyRaceData today = GameData.instance.dailyRaces[0];
		SetRace(today, true);
		int cash = PlayerData.Cash;

		MenuControl menu = OpenMenu();
		DailyListItem[] rows = menu.dailyPane.listParent.GetComponentsInChildren<DailyListItem>(true);
		// Pay is the win reward, two shift bonuses and the start bonus, with no decal bonus.
		Assert.Equal(cash + today.winReward.Cash + 2 * today.idealShiftCashBonus + today.idealStartCashBonus, (int)PlayerData.Cash);
		// The results show the police badge for the player and the day's criminal picture for the
		// opponent.
		Assert.Same(MenuSprites.Instance.policeBadge, menu.resultsPane.playerDisplay.infoBadge.tierPic.sprite);
		Assert.Same(MenuSprites.Instance.dailyCharacters[today.criminalPicIndex], menu.resultsPane.opponentDisplay.infoBadge.tierPic.sprite);

		// After eight seconds of results, GoBack and two more seconds land on the daily pane.
		RunFrames(8 * 30);
		menu.GoBack();
		RunFrames(60);
		Assert.True(menu.dailyPane.gameObject.activeSelf);
		// Row 0, today's race, shows busted and its completion slot, while row 1 stays plain.
		Assert.True(rows[0].bustedObject.activeSelf && rows[0].completionSlot.activeSelf);
		Assert.False(rows[1].bustedObject.activeSelf);

		// Today's race is won: its row starts nothing.
		rows[0].Invoke("PressedAction", 0f);
		RunFrames(1);
		Assert.Null(Race.current);
	}

	[Fact]
	public void OnlyTodaysDailyRaceCountsForTheChase()
	{
		Boot();
		DailyRaceData[] days = GameData.instance.dailyRaces;
		// With no daily race played, day 1 is active and day 2 is inactive.
		Assert.Equal(DailyState.Active, RaceManager.Instance.GetDailyState(1));
		Assert.Equal(DailyState.Inactive, RaceManager.Instance.GetDailyState(2));

		RaceManager.Instance.RaceCompleted(days[0], false);
		Assert.Equal(DailyState.ActiveFailed, RaceManager.Instance.GetDailyState(1));
		// A win on days[1] is not today's and changes nothing. The later win on days[0] completes
		// day 1 even after its earlier loss.
		RaceManager.Instance.RaceCompleted(days[1], true);
		RaceManager.Instance.RaceCompleted(days[0], true);
		Assert.Equal(DailyState.Completed, RaceManager.Instance.GetDailyState(1));
		Assert.Equal(DailyState.Inactive, RaceManager.Instance.GetDailyState(2));
	}

	[Fact]
	public void WinningTheSoloRaceMovesTheTutorialOnAndMenuButtonsWaitForTheirStep()
	{
		Boot();
		TutorialManager tutorial = TutorialManager.Instance;
		// Choosing a name moves to SoloRace, and winning the tutorial race moves to
		// InitialOpponentRace.
		tutorial.TutorialEventCompleted(TutorialEvent.NameChosen);
		Assert.Equal(TutorialStep.SoloRace, tutorial.Step);
		tutorial.PlayerWonRace(RaceVariant.Tutorial);
		Assert.Equal(TutorialStep.InitialOpponentRace, tutorial.Step);

		var go = new GameObject("Button");
		var target = go.AddComponent<Target>();
		var button = go.AddComponent<MenuButton>();
		button.control = target;
		button.methodToCall = "Pressed";
		// The button's action is named after the Zone variant, which the tutorial blocks until its
		// ZoneRace step.
		button.actionName = RaceVariant.Zone.ToString();
		// One frame lets the new components start before the touch.
		RunFrames(1);
		button.OnTouchDown();
		button.OnTouchUp();
		RunFrames(1);
		// At InitialOpponentRace the press never reaches Target.
		Assert.Equal(0, target.presses);

		tutorial.Step = TutorialStep.ZoneRace;
		button.OnTouchDown();
		button.OnTouchUp();
		RunFrames(1);
		Assert.Equal(1, target.presses);
	}

	[Fact]
	public void TheOpponentRaceMovesOnAfterItsRetriesAndTheCareerRacesFinishTheTutorial()
	{
		Boot();
		TutorialManager tutorial = TutorialManager.Instance;
		tutorial.Step = TutorialStep.InitialOpponentRace;
		// The test raises timesFailedOpponentRace between losses. While the count is under
		// maxStreetRaceRetries, each loss keeps the step where it is.
		for (int i = 0; i < GameData.instance.tutorialData.maxStreetRaceRetries; i++)
		{
			tutorial.PlayerLostRace(RaceVariant.Tutorial);
			Assert.Equal(TutorialStep.InitialOpponentRace, tutorial.Step);
			tutorial.timesFailedOpponentRace++;
		}
		// Once the count reaches the limit, the next loss moves the step to
		// InitialOpponentRaceLost.
		tutorial.PlayerLostRace(RaceVariant.Tutorial);
		Assert.Equal(TutorialStep.InitialOpponentRaceLost, tutorial.Step);

		tutorial.TutorialEventCompleted(TutorialEvent.CarBought);
		tutorial.PlayerLostRace(RaceVariant.Zone);
		Assert.Equal(TutorialStep.ZoneRaceLost, tutorial.Step);
		tutorial.PlayerWonRace(RaceVariant.Zone);
		tutorial.PlayerWonRace(RaceVariant.Influence);
		tutorial.PlayerLostRace(RaceVariant.Boss);
		// A zone loss, then wins in zone and ranking races and a boss loss, lead to VisitMechanic.
		Assert.Equal(TutorialStep.VisitMechanic, tutorial.Step);

		// Four more races, then the daily race.
		for (int i = 0; i < 4; i++)
			tutorial.PlayerWonRace(RaceVariant.Zone);
		// Four more zone wins reach DailyRace, and the daily pane is no longer restricted. Even a
		// loss in the daily race finishes the tutorial.
		Assert.Equal(TutorialStep.DailyRace, tutorial.Step);
		Assert.False(tutorial.IsActionRestricted(PaneType.Daily.ToString()));
		tutorial.PlayerLostRace(RaceVariant.Daily);
		Assert.True(tutorial.IsDone());

		// A re-created manager still reports the tutorial done.
		TutorialManager.Create();
		Assert.True(TutorialManager.Instance.IsDone());
	}

	[Fact]
	public void AchievementUnlockedWhileSignedOutIsReportedAfterSignIn()
	{
		// Sign-in is refused before Boot, so the game starts signed out.
		PlayGamesStandIn.RefuseSignIn();
		Boot();
		RunFrames(30);
		ProfileData.AddCash(1000000);
		Achievement millionaire = AchievementManager.Instance.achievements[AchievID.Millionare];
		// The achievement unlocks in the game while nothing reaches the services.
		Assert.True(millionaire.unlocked);
		Assert.Empty(PlayGamesStandIn.Achievements);

		PlayGamesStandIn.SignInAs("Ann");
		Assert.True(GameServices.AuthenticatePlayer());
		RunFrames(30);
		// After sign-in and thirty frames, it is reported at 100 under its bundle id and flagged
		// as reported.
		Assert.Equal(100, PlayGamesStandIn.Achievements[GameServices.GetAchieveBundleId(millionaire.id)]);
		Assert.True(millionaire.reportedToServices);
	}

	[Fact]
	public void StarterPacksAreOfferedOneAtATimeOnceTheTutorialIsDone()
	{
		Boot();
		// Before the tutorial is finished, no starter pack is active.
		Assert.False(PromotionManager.Instance.HasStarterPackActive());

		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		PromotionManager.Create();
		// Once the manager is re-created after the tutorial, the first pack is offered and ends 47
		// to 48 hours from now.
		Assert.Equal(GameData.instance.shopData.starterPacks[0].id, PromotionManager.Instance.currentStarterPackId);
		Assert.InRange(PromotionManager.Instance.SecondsUntilCurrentPackEnd, 47 * 3600, 48 * 3600);

		// After the pack is cleared, re-creating the manager offers none.
		PromotionManager.Instance.ClearStarterPack();
		PromotionManager.Create();
		Assert.False(PromotionManager.Instance.HasStarterPackActive());
	}
}
