/*
 * Drives the menu's buttons, popups, panes and windows through simulated frames, mouse and key
 * input, then checks the player, option and tutorial data they change. Most tests call Boot first,
 * or OpenMenu for a menu past the tutorial with car "1" owned, and then spawn prefabs from
 * Resources. Tap and Press feed input through Engine and advance frames, so the menu's per-frame
 * code sees a press and its release in separate frames. The nested Target and RecordingPane
 * components record what the menu calls on them: Target counts presses, and RecordingPane keeps an
 * ordered log of lifecycle calls.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using Unibill;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	/// <summary>
	/// Every Tap starts at this screen point. The tests rely on it landing on the origin seen by
	/// Tap's camera, which is where they place their 100-unit colliders.
	/// </summary>
	static readonly Vector2 Centre = new Vector2(640f, 360f);

	/// <summary>
	/// Receives the MenuButton's call by method name ("Pressed" is set as methodToCall), so presses
	/// counts how many times the button fired.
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
	/// Pane that appends "&lt;name&gt; &lt;hook&gt;" to the shared log for each lifecycle hook, so
	/// a test can compare the exact order of calls.
	/// </summary>
	class RecordingPane : Pane
	{
		/// <summary>
		/// Must be assigned before any frame runs, because every hook calls log.Add.
		/// </summary>
		public List<string> log;
		public bool refuseHide;

		public override bool CanHide() { return !refuseHide; }
		/// <summary>
		/// Clears refuseHide, so the pane refuses only the first hide request after the flag is
		/// set. In the log, a refused attempt shows as PrepareToHide with no WillHide after it.
		/// </summary>
		public override void PrepareToHide() { log.Add(name + " PrepareToHide"); refuseHide = false; }
		protected override void WillShow() { log.Add(name + " WillShow"); }
		protected override void StartShow() { log.Add(name + " StartShow"); }
		protected override void ShowFinished() { log.Add(name + " ShowFinished"); }
		protected override void WillHide() { log.Add(name + " WillHide"); }
	}

	/// <summary>
	/// Global.Init runs before LateInit, and MenuAudio is spawned afterwards. Tests that build menu
	/// objects call this first.
	/// </summary>
	static void Boot()
	{
		Global.Init();
		Global.LateInit();
		Spawn<MenuAudio>("Prefabs/MenuAudio");
	}

	/// <summary>
	/// Instantiates a copy of the component loaded from Resources. A missing path makes Load return
	/// null, and Instantiate then throws.
	/// </summary>
	static T Spawn<T>(string path) where T : Component
	{
		return Object.Instantiate(Resources.Load<T>(path));
	}

	// The menu after the tutorial, with a car to race.
	internal static MenuControl OpenMenu()
	{
		Boot();
		// The step is set before the Menu prefab spawns. Tests that leave it unset get tutorial
		// windows on start, such as the initial name window.
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		CarManager.Instance.BuyCar("1", true);
		var menu = Spawn<MenuControl>("Prefabs/Menu");
		// Two frames let the menu's start-up code run before the caller inspects it.
		RunFrames(2);
		return menu;
	}

	// A camera looking at the origin, and the pointer over it: pressed, moved by offset, held for frames, released.
	static void Tap(Vector2 offset = default(Vector2), int heldFrames = 1)
	{
		// Reuses an existing main camera. Otherwise it adds an orthographic one at z -10, so a ray
		// through the pointer runs along z toward the origin.
		if (Camera.main == null)
		{
			var cam = new GameObject("Camera").AddComponent<Camera>();
			cam.orthographic = true;
			cam.transform.position = new Vector3(0f, 0f, -10f);
		}
		// The down position, the moved position and the release each get their own frames. This
		// lets the button compare where the press began with where and when it ended.
		Engine.SetMouse(Centre, true);
		RunFrames(1);
		Engine.SetMouse(Centre + offset, true);
		RunFrames(heldFrames);
		Engine.SetMouse(Centre + offset, false);
		RunFrames(1);
	}

	static void Press(params KeyCode[] keys)
	{
		// Sets every key down together for one frame and releases them all the next, so each key
		// gives one down and one up.
		foreach (KeyCode key in keys)
		{
			Engine.SetKey(key, true);
		}
		RunFrames(1);
		foreach (KeyCode key in keys)
		{
			Engine.SetKey(key, false);
		}
		RunFrames(1);
	}

	[Fact]
	public void MenuButtonFiresOnlyForAShortStillPressWhileInputIsEnabled()
	{
		Boot();
		var go = new GameObject("Button");
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		var target = go.AddComponent<Target>();
		var button = go.AddComponent<MenuButton>();
		button.control = target;
		button.methodToCall = "Pressed";

		// A move of 20,20 stays on the 100-unit box and is expected to count as a still press.
		Tap(new Vector2(20f, 20f));
		Assert.Equal(1, target.presses);

		// A 200-unit move and an 80-frame hold are each expected to cancel the press, so the count
		// stays at 1.
		Tap(new Vector2(0f, 200f));
		Tap(heldFrames: 80);
		Assert.Equal(1, target.presses);

		// Each flag is tried alone and cleared before the other, so the last tap shows that
		// clearing both restores presses.
		MenuControl.InputSuppressed = true;
		Tap();
		MenuControl.InputSuppressed = false;
		MenuControl.InputSuppressedByLoader = true;
		Tap();
		Assert.Equal(1, target.presses);

		MenuControl.InputSuppressedByLoader = false;
		Tap();
		Assert.Equal(2, target.presses);
	}

	[Fact]
	public void BackKeyClosesWhatWasRegisteredLast()
	{
		Boot();
		var agent = Spawn<AgentWindow>("Prefabs/AgentWindow");
		agent.Show();
		int closed = 0;
		Popup popup = PopupManager.GetCleanPopup();
		popup.Init(() => closed++);

		// The popup was registered after the agent window, so Escape closes it first. It counts as
		// null once destroyed, and its close callback runs once.
		Press(KeyCode.Escape);
		Assert.True(popup == null);
		Assert.Equal(1, closed);
		Assert.True(agent.IsActive());

		// The second Escape closes the agent window. The third finds nothing to close and must not
		// run the popup's callback again.
		Press(KeyCode.Escape);
		Assert.False(agent.IsActive());
		Press(KeyCode.Escape);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void NewPlayerNamesThemselvesThenTheSoloRaceStarts()
	{
		Boot();
		// The tutorial step is left as it starts, so the new player's initial name window opens
		// with the menu.
		RunFrames(30);
		var menu = Spawn<MenuControl>("Prefabs/Menu");
		RunFrames(1);
		InitialNameWindow window = menu.initialNameWindow;
		Assert.True(window.IsActive());

		// Invoke with zero delay schedules the handler by name, and the frame that follows runs
		// it.
		window.Invoke("NameAction", 0f);
		RunFrames(1);
		Assert.Equal("", window.nameField.text);
		// The backspace removes the typed digit, so the field keeps only the three letters.
		Engine.TypeText("Ann2\b");
		RunFrames(1);
		Assert.Equal("Ann", window.nameField.text);
		window.Invoke("ConfirmAction", 0f);
		RunFrames(1);
		Assert.Equal("Ann", PlayerData.Name);
		Assert.False(window.IsActive());
		RunFrames(1);
		// Confirming a name is expected to start the first tutorial race, set as Race.current,
		// with a RaceLoader created.
		Assert.Same(GameData.instance.tutorialRaces[0], Race.current.raceData);
		Assert.NotNull(RaceLoader.instance);

		// Confirming an empty field stores the default name PLAYER.
		window.Show();
		window.nameField.text = "";
		window.Invoke("ConfirmAction", 0f);
		RunFrames(1);
		Assert.Equal("PLAYER", PlayerData.Name);
	}

	[Fact]
	public void PopupButtonRunsItsActionAndCloses()
	{
		Boot();
		int closed = 0, sure = 0;
		CharacterPopup popup = PopupManager.GetCleanCharPopup();
		popup.Init(() => closed++);
		popup.SetPic("agent");
		popup.SetLabel("popup_boss_hello_label");
		popup.SetBody("popup_get_decal");
		popup.SetButtons(
			new PopupButtonParams(PopupButton.Variant.Grey, null, true, "popup_no_thanks"),
			new PopupButtonParams(PopupButton.Variant.Orange, () => sure++, true, "popup_sure"));
		// Only the second button is moved to the origin and given a collider, so the centre tap
		// hits it. Its action runs, the popup is destroyed, and Init's close callback does not run
		// for a button close.
		PopupButton[] buttons = popup.GetComponentsInChildren<PopupButton>();
		Assert.Equal(2, buttons.Length);
		buttons[1].transform.position = Vector3.zero;
		buttons[1].gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);

		Tap();
		Assert.Equal(1, sure);
		Assert.Equal(0, closed);
		Assert.True(popup == null);
	}

	[Fact]
	public void PendingLevelsAreAwardedOneLevelPerPopup()
	{
		Boot();
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		int level = (int)PlayerData.Level;
		// Adds exactly enough experience for two level-ups: the rest of this level plus all of the
		// next. For example, 40 still needed and 100 for the following level gives 140.
		PlayerData.AddExp(PlayerData.NextLevelXP() + GameData.instance.GetLevelData(level + 1).xpToNextLevel);
		var menu = Spawn<MenuControl>("Prefabs/Menu");

		// One level is granted with a popup, and the next only after that popup's button is
		// pressed. PlayerData.Load afterwards shows both levels were saved.
		menu.AwardPendingLevels();
		Assert.Equal(level + 1, (int)PlayerData.Level);
		Popup first = Object.FindObjectOfType<Popup>();
		first.ButtonAction(0);
		RunFrames(1);
		Assert.Equal(level + 2, (int)PlayerData.Level);
		Object.FindObjectOfType<Popup>().ButtonAction(0);
		RunFrames(1);
		Assert.Null(Object.FindObjectOfType<Popup>());
		Assert.False(PlayerData.IsLevelPending());
		PlayerData.Load();
		Assert.Equal(level + 2, (int)PlayerData.Level);
	}

	[Fact]
	public void ImprovedAudioSourceFollowsMusicVolumeAndMute()
	{
		var go = new GameObject("Music");
		// The component is added while the object is inactive, so it first wakes after type and
		// the source's base volume are set.
		go.SetActive(false);
		var music = go.AddComponent<ImprovedAudioSource>();
		music.type = AudioType.Music;
		AudioSource source = go.GetComponent<AudioSource>();
		source.volume = 0.8f;
		go.SetActive(true);

		// Music volume scales the base: 0.8 × 0.5 = 0.4. Sound volume leaves music alone, and mute
		// forces 0.
		Options.MusicVolume = 0.5f;
		Assert.Equal(0.4f, source.volume, 3);
		Options.SoundVolume = 0.1f;
		Assert.Equal(0.4f, source.volume, 3);
		Options.Mute = true;
		Assert.Equal(0f, source.volume);
		Options.Mute = false;
		music.Volume = 0.5f;
		Assert.Equal(0.2f, source.volume, 3);
	}

	[Fact]
	public void GoRaceSpendsFuelAndLoadsTheRaceOnlyWithEnoughFuel()
	{
		Boot();
		CarManager.Instance.BuyCar("51", true);
		var menu = Spawn<MenuControl>("Prefabs/Menu");
		RunFrames(2);
		RaceData race = RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Amateur);
		Assert.True(race.fuelCost > 0);

		// Spending Fuel - cost + 1 leaves one fuel short of the cost. For example, with 10 fuel
		// and a cost of 3, spending 8 leaves 2.
		PlayerData.TrySpendingFuel((int)PlayerData.Fuel - race.fuelCost + 1);
		int fuel = PlayerData.Fuel;
		// Without enough fuel, GoRace is expected only to show a popup, leaving fuel, Race.current
		// and the loader unchanged.
		menu.GoRace(race);
		Assert.NotNull(Object.FindObjectOfType<Popup>());
		Assert.Null(Race.current);
		Assert.Null(RaceLoader.instance);
		Assert.Equal(fuel, (int)PlayerData.Fuel);

		PlayerData.RefillFuel();
		// One pending mechanic race is expected to boost the player and be used up, while the full
		// tank pays the cost.
		PlayerData.SetMechanicRaces(1);
		menu.GoRace(race);
		Assert.Equal(PlayerData.MaxFuel - race.fuelCost, (int)PlayerData.Fuel);
		Assert.Equal((long)race.fuelCost, ProfileData.TotalUsedFuel);
		Assert.Same(race, Race.current.raceData);
		Assert.True(Race.current.isPlayerBoosted);
		Assert.Equal(0, (int)PlayerData.MechanicRaces);
		Assert.NotNull(RaceLoader.instance);
	}

	[Fact]
	public void PanesRunTheirLifecycleThroughTheHistory()
	{
		Boot();
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		var log = new List<string>();
		var menu = Spawn<MenuControl>("Prefabs/Menu");
		var main = new GameObject("main").AddComponent<RecordingPane>();
		main.log = log;
		// The recording pane replaces the prefab's main pane before the first frame, so it logs
		// the whole opening show.
		menu.mainPane = main;
		RunFrames(1);
		// Input stays off while the first pane shows and is expected to be on once the show has
		// finished.
		Assert.False(MenuControl.InputEnabled);
		RunFrames(10);
		Assert.True(MenuControl.InputEnabled);
		Assert.Equal(new[] { "main WillShow", "main StartShow", "main ShowFinished" }, log);
		Assert.Equal(PaneType.Options, menu.optionsPane.type);

		log.Clear();
		// The first request only asks main to prepare, and it refuses. The repeated request hides
		// it, and Profile then Options enter the history, so GoBack reopens Profile.
		main.refuseHide = true;
		menu.ShowPane(PaneType.Profile, false);
		Assert.Equal(new[] { "main PrepareToHide" }, log);
		menu.ShowPane(PaneType.Profile, false);
		menu.ShowPane(PaneType.Options, false);
		Assert.Equal(new[] { "main PrepareToHide", "main WillHide" }, log);
		Assert.False(menu.profilePane.gameObject.activeSelf);
		menu.GoBack();
		Assert.True(menu.profilePane.gameObject.activeSelf);

		// forceNextPane overrides the history, so this GoBack opens Options.
		menu.forceNextPane = PaneType.Options;
		menu.GoBack();
		Assert.True(menu.optionsPane.gameObject.activeSelf);
		// With Options removed from the history, going back from Profile reaches main.
		menu.RemovePane(PaneType.Options);
		menu.ShowPane(PaneType.Profile, false);
		menu.GoBack();
		Assert.True(main.gameObject.activeSelf);

		// Going back to the mechanic during VisitMechanic is expected to move the tutorial to
		// ZeroRacesAfterRanking.
		TutorialManager.Instance.Step = TutorialStep.VisitMechanic;
		menu.GoBackTo(PaneType.Mechanic);
		Assert.Equal(TutorialStep.ZeroRacesAfterRanking, TutorialManager.Instance.Step);
	}

	[Fact]
	public void RankingWindowFromTheMapStartsTheTiersNextRankingRace()
	{
		MenuControl menu = OpenMenu();
		RankingWindow window = menu.rankingWindow;
		// Tier 1's influence step becomes 2, so races[2] is next. The window lists its opponent in
		// row 2 and the player just below in row 3.
		RaceManager.Instance.SetStep(RaceVariant.Influence, 1, 2);
		RaceData next = RaceManager.Instance.GetTierData(1).influenceRaceGroup.races[2];
		menu.ShowMap();
		menu.mapPane.Invoke("RankingAction", 0f);
		RunFrames(1);
		Assert.True(window.IsActive());
		Assert.Equal(next.opponent.Name, window.items[2].nameDisplay.text);
		Assert.Equal(PlayerData.Name, window.items[3].nameDisplay.text);

		window.Invoke("ButtonAction", 0f);
		RunFrames(1);
		Assert.False(window.IsActive());
		Assert.Same(next, Race.current.raceData);
	}

	[Fact]
	public void ProfileShowsTheRecordedBestTimes()
	{
		MenuControl menu = OpenMenu();
		// A 12345 ms quarter mile is expected to show as 12.345s on the tier row and the car row,
		// while the half mile still shows "-".
		ProfileData.RaceCompleted(RaceDistance.Quarter, 12345, 2, "1");
		menu.ShowProfile();
		ProfilePane profile = menu.profilePane;
		Assert.Equal("12.345s", profile.tierItems[1].quarterTimeDisplay.text);
		Assert.Equal("-", profile.tierItems[1].halfTimeDisplay.text);
		Assert.Equal("0.25", profile.distanceDisplay.text);
		ProfileCarItem row = Assert.Single(profile.carList.GetComponentsInChildren<ProfileCarItem>());
		Assert.Equal("Rookie Hatch", row.nameDisplay.text);
		Assert.Equal("12.345s", row.bestTimeDisplay.text);
	}

	// After a refused sign-in, the profile's buttons sign in first, then show the services' screens.
	[Fact]
	public void ProfileButtonsSignInAgainThenShowAchievementsAndLeaderboards()
	{
		// Sign-in is refused at start-up and allowed later, so the achievements button must
		// authenticate before its screen shows, and auto sign-in is enabled afterwards.
		PlayGamesStandIn.RefuseSignIn();
		MenuControl menu = OpenMenu();
		RunFrames(30);
		Assert.False(GameServices.IsPlayerAuthenticated());
		menu.ShowProfile();

		PlayGamesStandIn.SignInAs("Ann");
		menu.profilePane.Invoke("AchievementsAction", 0f);
		RunFrames(30);
		Assert.True(GameServices.IsPlayerAuthenticated() && GameServices.CanAutoAuth);
		Assert.Equal(1, PlayGamesStandIn.AchievementsUIShown);
		menu.profilePane.Invoke("LeaderboardsAction", 0f);
		RunFrames(1);
		Assert.Equal(1, PlayGamesStandIn.LeaderboardUIShown);
	}

	[Fact]
	public void OptionsToggleFlipsTheOptionAndSavesIt()
	{
		MenuControl menu = OpenMenu();
		menu.ShowOptions();
		ToggleMenuButton music = menu.optionsPane.musicButtons[0];
		// The marker is inactive while music is enabled and active once music is off. Reset
		// followed by Load proves the change was saved.
		Assert.False(music.onIfEnabled.activeSelf);

		menu.optionsPane.Invoke("MusicAction", 0f);
		RunFrames(1);
		Assert.False(Options.MusicEnabled);
		Assert.True(Options.SoundEnabled);
		Assert.True(music.onIfEnabled.activeSelf);
		Options.Reset();
		Options.Load();
		Assert.False(Options.MusicEnabled);
	}

	[Fact]
	public void BossCarPaneSellsTheBossCarOnlyWhenPaid()
	{
		MenuControl menu = OpenMenu();
		PromotionManager.Instance.PendingBossCarTier = 1;
		// Showing the boss car consumes the pending tier. An unpaid purchase grants nothing, while
		// a paid one makes car 66 current and opens the garage.
		menu.ShowPendingBossCar();
		Assert.Null(PromotionManager.Instance.PendingBossCarTier);
		Assert.Equal("Night Runner", menu.bossCarPane.nameDisplay.text);

		menu.bossCarPane.Invoke("BuyAction", 0f);
		RunFrames(1);
		Assert.Null(CarManager.Instance.GetPlayerCar("66"));
		UnibillStandIn.PayPurchases = true;
		menu.bossCarPane.Invoke("BuyAction", 0f);
		RunFrames(1);
		Assert.Equal("66", CarManager.Instance.CurrentPlayerCarId);
		Assert.True(menu.garagePane.gameObject.activeSelf);
	}

	[Fact]
	public void StarterPackOpensOnTheFirstMenuAndFromItsButton()
	{
		Boot();
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		// Created before the menu, so the first menu opens the starter pack at the first pack's
		// store price. Hiding it leaves the main-menu button showing.
		PromotionManager.Create();
		var menu = Spawn<MenuControl>("Prefabs/Menu");
		RunFrames(1);
		StarterPackWindow window = menu.starterPackWindow;
		Assert.True(window.IsActive());
		Assert.Equal(StoreManager.GetPriceStringFor(GameData.instance.shopData.starterPacks[0].id), window.priceDisplay.text);

		window.HideAction();
		Assert.False(window.IsActive());
		Assert.True(window.mainButton.activeSelf);
		menu.ShowStarterPack();
		Assert.True(window.IsActive());
		Assert.True(GameSessionInfo.manuallyEnteredIntoStarter);
	}

	[Fact]
	public void AgentExplainsTheStreetRaceStepAndItsButtonMovesTheTutorialOn()
	{
		Boot();
		// At the ZoneRace step, the agent opens with the street race text. Its button advances the
		// step, the map no longer reopens it, and winning a zone race moves on to InfluenceRace.
		TutorialManager.Instance.Step = TutorialStep.ZoneRace;
		CarManager.Instance.BuyCar("1", true);
		var menu = Spawn<MenuControl>("Prefabs/Menu");
		RunFrames(2);
		AgentWindow agent = AgentWindow.instance;
		Assert.Same(menu.agentWindow, agent);
		Assert.True(agent.IsActive());
		Assert.Equal(StringManager.Get("tutorial_agent_zonerace"), agent.bodyDisplay.GetComponent<SpritableTextMeshPro>().tmPro.text);

		agent.Invoke("ButtonPressed", 0f);
		RunFrames(1);
		Assert.False(agent.IsActive());
		Assert.Equal(TutorialStep.ZoneRaceExplained, TutorialManager.Instance.Step);
		menu.ShowMap();
		Assert.False(agent.IsActive());
		TutorialManager.Instance.PlayerWonRace(RaceVariant.Zone);
		Assert.Equal(TutorialStep.InfluenceRace, TutorialManager.Instance.Step);
	}

	[Fact]
	public void CreditsOpenFromTheirButtonTargetAndCloseWithTheBackKey()
	{
		MenuControl menu = OpenMenu();
		CreditsWindow credits = menu.creditsWindow;
		Assert.False(credits.IsActive());

		// Credits fill their label from the joined credits text and are expected to get a positive
		// roller end. Escape returns to the main pane.
		menu.Invoke("ShowCredits", 0f);
		RunFrames(5);
		Assert.True(credits.IsActive());
		Assert.Equal(GameData.instance.creditsJoined, credits.label.text);
		Assert.True(credits.roller.end > 0f);

		Press(KeyCode.Escape);
		Assert.False(credits.IsActive());
		Assert.True(menu.mainPane.gameObject.activeSelf);
	}
}
