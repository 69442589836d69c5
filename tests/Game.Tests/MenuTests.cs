using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	static readonly Vector2 Centre = new Vector2(640f, 360f);

	class Target : MonoBehaviour
	{
		public int presses;

		void Pressed()
		{
			presses++;
		}
	}

	class RecordingPane : Pane
	{
		public List<string> log;
		public bool refuseHide;

		public override bool CanHide() { return !refuseHide; }
		public override void PrepareToHide() { log.Add(name + " PrepareToHide"); refuseHide = false; }
		protected override void WillShow() { log.Add(name + " WillShow"); }
		protected override void StartShow() { log.Add(name + " StartShow"); }
		protected override void ShowFinished() { log.Add(name + " ShowFinished"); }
		protected override void WillHide() { log.Add(name + " WillHide"); }
	}

	static void Boot()
	{
		Global.Init();
		Global.LateInit();
		Spawn<MenuAudio>("Prefabs/MenuAudio");
	}

	static T Spawn<T>(string path) where T : Component
	{
		return Object.Instantiate(Resources.Load<T>(path));
	}

	// A camera looking at the origin, and the pointer over it: pressed, moved by offset, held for frames, released.
	static void Tap(Vector2 offset = default(Vector2), int heldFrames = 1)
	{
		if (Camera.main == null)
		{
			var cam = new GameObject("Camera").AddComponent<Camera>();
			cam.orthographic = true;
			cam.transform.position = new Vector3(0f, 0f, -10f);
		}
		Engine.SetMouse(Centre, true);
		RunFrames(1);
		Engine.SetMouse(Centre + offset, true);
		RunFrames(heldFrames);
		Engine.SetMouse(Centre + offset, false);
		RunFrames(1);
	}

	static void Press(params KeyCode[] keys)
	{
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

		Tap(new Vector2(20f, 20f));
		Assert.Equal(1, target.presses);

		Tap(new Vector2(0f, 200f));
		Tap(heldFrames: 80);
		Assert.Equal(1, target.presses);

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

		Press(KeyCode.Escape);
		Assert.True(popup == null);
		Assert.Equal(1, closed);
		Assert.True(agent.IsActive());

		Press(KeyCode.Escape);
		Assert.False(agent.IsActive());
		Press(KeyCode.Escape);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void NewPlayerNamesThemselvesThenTheSoloRaceStarts()
	{
		Boot();
		RunFrames(30);
		var menu = Spawn<MenuControl>("Prefabs/Menu");
		RunFrames(1);
		InitialNameWindow window = menu.initialNameWindow;
		Assert.True(window.IsActive());

		window.Invoke("NameAction", 0f);
		RunFrames(1);
		Assert.Equal("", window.nameField.text);
		Engine.TypeText("Ann2\b");
		RunFrames(1);
		Assert.Equal("Ann", window.nameField.text);
		window.Invoke("ConfirmAction", 0f);
		RunFrames(1);
		Assert.Equal("Ann", PlayerData.Name);
		Assert.False(window.IsActive());
		RunFrames(1);
		Assert.Same(GameData.instance.tutorialRaces[0], Race.current.raceData);
		Assert.NotNull(RaceLoader.instance);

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
		PlayerData.AddExp(PlayerData.NextLevelXP() + GameData.instance.GetLevelData(level + 1).xpToNextLevel);
		var menu = new GameObject("Menu").AddComponent<MenuControl>();
		menu.mainPane = new GameObject("Main").AddComponent<Pane>();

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
		go.SetActive(false);
		var music = go.AddComponent<ImprovedAudioSource>();
		music.type = AudioType.Music;
		AudioSource source = go.GetComponent<AudioSource>();
		source.volume = 0.8f;
		go.SetActive(true);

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

		PlayerData.TrySpendingFuel((int)PlayerData.Fuel - race.fuelCost + 1);
		int fuel = PlayerData.Fuel;
		menu.GoRace(race);
		Assert.NotNull(Object.FindObjectOfType<Popup>());
		Assert.Null(Race.current);
		Assert.Null(RaceLoader.instance);
		Assert.Equal(fuel, (int)PlayerData.Fuel);

		PlayerData.RefillFuel();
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
		var menu = new GameObject("Menu").AddComponent<MenuControl>();
		RecordingPane Make(string name)
		{
			var pane = new GameObject(name).AddComponent<RecordingPane>();
			pane.log = log;
			return pane;
		}
		menu.mainPane = Make("main");
		menu.profilePane = Make("profile");
		menu.mechanicPane = Make("mechanic");
		var customize = Make("customize");
		menu.customizePane = customize;
		RunFrames(1);
		Assert.False(MenuControl.InputEnabled);
		RunFrames(10);
		Assert.True(MenuControl.InputEnabled);
		Assert.Equal(new[] { "main WillShow", "main StartShow", "main ShowFinished" }, log);
		Assert.Equal(PaneType.Customize, customize.type);

		log.Clear();
		menu.ShowPane(PaneType.Profile, false);
		menu.ShowPane(PaneType.Customize, false);
		Assert.False(menu.profilePane.gameObject.activeSelf);
		Assert.Equal(new[] { "main WillHide", "profile WillShow", "profile StartShow", "profile ShowFinished",
			"profile WillHide", "customize WillShow", "customize StartShow" }, log);

		log.Clear();
		customize.refuseHide = true;
		menu.GoBack();
		Assert.Equal(new[] { "customize PrepareToHide" }, log);
		menu.GoBack();
		Assert.True(menu.profilePane.gameObject.activeSelf);

		menu.forceNextPane = PaneType.Customize;
		menu.GoBack();
		Assert.True(customize.gameObject.activeSelf);
		menu.RemovePane(PaneType.Customize);
		menu.ShowPane(PaneType.Profile, false);
		menu.GoBack();
		Assert.True(menu.mainPane.gameObject.activeSelf);

		TutorialManager.Instance.Step = TutorialStep.VisitMechanic;
		menu.GoBackTo(PaneType.Mechanic);
		Assert.Equal(TutorialStep.ZeroRacesAfterRanking, TutorialManager.Instance.Step);
	}
}
