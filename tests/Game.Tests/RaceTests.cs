using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class RaceTests : GameTest
{
	const float Frame = 1f / 60f;
	const int ThrottleFinger = 0, ShiftFinger = 1, NitroFinger = 2;

	RaceControl control;
	RaceUI ui;

	// A half-mile street race of tier 1 against a 130 rated car, in the player's 140 power car with nitro.
	static void NewRace()
	{
		Global.Init();
		Global.LateInit();
		TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
		RaceData raceData = RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie);
		Race.SetNew(raceData, new CarParams { id = "2", colorId = 1, decalId = "1", decalColorId = 1, upgradeLevels = new UpgradeLevels { nitro = 2 } });
	}

	// A blank prefab part (its fields hold blank placeholders) under parent.
	static T Part<T>(Transform parent) where T : Component
	{
		return (T)Object.Instantiate(Resources.Load<T>("Prefabs/" + typeof(T).Name), parent);
	}

	static void Button(MultiTouchable button, float x, MonoBehaviour target = null, string method = null)
	{
		button.transform.localPosition = new Vector3(x, -3f, 0f);
		button.gameObject.AddComponent<BoxCollider>();
		if (button is MultiTouchButton touchButton)
		{
			touchButton.control = target;
			touchButton.methodToCall = method;
		}
	}

	static T Add<T>(Transform parent) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	// The level scene as it holds the race: the controller, both cars and the HUD with its touch
	// camera and buttons, and if asked the race cameras; it starts when the scene's root wakes.
	void LoadLevel(bool withCameras = false)
	{
		var level = new GameObject("Level");
		level.SetActive(false);
		control = level.AddComponent<RaceControl>();
		control.quarterVariant = new RaceControl.TrackVariant { worldCoordStart = 0f, worldCoordEnd = 400f, distance = 0.25f };
		control.halfVariant = new RaceControl.TrackVariant { worldCoordStart = 0f, worldCoordEnd = 800f, distance = 0.5f };
		control.player = new RaceControl.Racer { car = Part<Car>(level.transform) };
		control.opponent = new RaceControl.Racer { car = Part<Car>(level.transform) };

		ui = Part<RaceUI>(level.transform);
		Part<RaceTutorialElements>(ui.transform);
		ui.control.gameObject.SetActive(false);
		ui.control = control;
		control.ui = ui;
		ui.input.cam.orthographic = true;
		ui.input.cam.transform.position = new Vector3(0f, 0f, -10f);
		ui.pauseWindow.SetActive(false);
		Button(ui.throttle, -6f);
		Button(ui.gearUp, 6f, ui, "GearUpAction");
		Button(ui.nitroButton, 3f, ui, "NitroAction");
		ui.finishDisplay.banner.SetActive(false);
		ui.overlay.SetActive(false);
		if (withCameras)
			AddCameras(level.transform);
		level.SetActive(true);
	}

	// Two intro cameras (the second, with negative depth, ends the intro), the chase camera, and the
	// skip button that covers the HUD in front of the other buttons while the intro runs.
	void AddCameras(Transform level)
	{
		var skip = ui.skipIntroCollider.AddComponent<MultiTouchButton>();
		skip.control = ui;
		skip.methodToCall = "SkipIntroAction";
		skip.transform.position = new Vector3(0f, 0f, -1f);
		skip.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0.1f);
		RaceCameraControl cameras = control.cameraControl = Add<RaceCameraControl>(level);
		cameras.control = control;
		cameras.introCameras = new[] { IntroCamera(level, 0f, 0f), IntroCamera(level, 0.3f, -1f) };
		cameras.mainCamChaseCurve = cameras.mainCamChaseRotationCurve = cameras.mainCamEaseCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		cameras.endCameraSoloDistance = 30f;
		RaceCamera chase = cameras.standardCamera = Add<RaceCamera>(level);
		chase.control = control;
		chase.anim = chase.gameObject.AddComponent<Animation>();
		chase.clipName = "chase";
		chase.player = chase.followPoint = control.player.car.transform;
		chase.opponent = control.opponent.car.transform;
		chase.cam = Add<Camera>(chase.transform);
		chase.cam.gameObject.AddComponent<AudioListener>();
		chase.fov = chase.cam.fieldOfView;
		chase.shiftFOV = new RaceCamera.ShiftFOVData { strength = 6f, time = 0.1f, backTime = 0.3f };
		chase.nitroShake = Add<SteadyCam>(chase.transform);
		chase.nitroShake.enabled = false;
		chase.nitroShakeTime = 1f;
	}

	static RaceCameraControl.CameraWithTime IntroCamera(Transform level, float time, float depth)
	{
		Camera cam = Add<Camera>(level);
		cam.depth = depth;
		cam.gameObject.AddComponent<Animator>();
		return new RaceCameraControl.CameraWithTime { camera = cam, time = time };
	}

	static void Touch(int finger, MultiTouchable button, bool down)
	{
		Vector3 p = button.transform.position;
		float halfWidth = 5f * Screen.width / Screen.height;
		Engine.SetFinger(finger, new Vector2((p.x / halfWidth + 1f) / 2f * Screen.width, (p.y / 5f + 1f) / 2f * Screen.height), down);
	}

	void Tap(int finger, MultiTouchable button)
	{
		Touch(finger, button, true);
		Engine.RunFrame(Frame);
		Touch(finger, button, false);
	}

	// The clock's arrow and perfect point as angles on the dial; the arrow turns clockwise (its angle
	// falls) as the revs rise.
	float ArrowAngle()
	{
		return Mathf.Repeat(ui.clock.arrow.localEulerAngles.z + 180f, 360f) - 180f;
	}

	float PerfectAngle()
	{
		Vector3 point = ui.clock.perfectPoint.localPosition;
		return (float)Math.Atan2(-point.x, point.y) * Mathf.Rad2Deg;
	}

	void StartLevel(bool withCameras = false)
	{
		LoadLevel(withCameras);
		Assert.True(Engine.RunUntil(() => ui.input.IsActive(), Frame, 120));
	}

	// Holds the throttle with the revs kept at the perfect point until the countdown lets the car go.
	void Launch()
	{
		for (int frame = 0; control.state != RaceControl.State.Started; frame++)
		{
			Assert.True(frame < 600);
			Touch(ThrottleFinger, ui.throttle, ArrowAngle() > PerfectAngle());
			Engine.RunFrame(Frame);
		}
		Touch(ThrottleFinger, ui.throttle, false);
	}

	// Shifts as the arrow reaches the perfect point, fires the nitro in third gear, until the finish.
	void RunRace(Action eachFrame = null)
	{
		Car car = control.player.car;
		float lastAngle = ArrowAngle();
		for (int frame = 0; control.state != RaceControl.State.Finished; frame++)
		{
			Assert.True(frame < 3000);
			Engine.RunFrame(Frame);
			float angle = ArrowAngle();
			if (lastAngle > PerfectAngle() && angle <= PerfectAngle() && car.GearNum < car.MaxGear)
			{
				Tap(ShiftFinger, ui.gearUp);
				if (car.GearNum == 3)
					Tap(NitroFinger, ui.nitroButton);
			}
			lastAngle = ArrowAngle();
			eachFrame?.Invoke();
		}
	}

	[Fact]
	public void RaceRunsFromThrottleThroughShiftsAndNitroToTheFinish()
	{
		NewRace();
		StartLevel();
		Car car = control.player.car;
		Assert.Equal(RaceControl.State.NotStarted, control.state);

		Launch();
		Assert.Equal(Car.ShiftType.Perfect, car.GetStartShiftType());

		// The model and sounds follow the shifts and the nitro made between the car's ticks.
		CarModel model = car.GetComponentInChildren<CarModel>();
		var slots = (List<float>)typeof(CarModelAnimation)
			.GetField("vals", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(model.animData);
		ParticleSystem[] flames = model.GetComponentsInChildren<ParticleSystem>();
		AudioSource nitroSound = car.nitroSound.GetComponent<AudioSource>();
		bool flamed = false, stopped = false;
		RunRace(() => {
			flamed |= flames.All(f => f.isPlaying) && nitroSound.isPlaying;
			stopped |= flamed && !car.NitroOn && !nitroSound.isPlaying && !flames.Any(f => f.isPlaying);
		});
		// The rev slot, then one animation slot for the start, each shift and the nitro.
		Assert.Equal(1 + 1 + (car.GearNum - 1) + 1, slots.Count);
		Assert.True(flamed && stopped && car.shiftSound.GetComponent<AudioSource>().isPlaying);

		Race race = Race.current;
		Race.Result player = race.playerResult, opponent = race.opponentResult;
		Assert.True(player.perfectStart);
		Assert.True(player.perfectShifts >= 3);
		Assert.Equal(0, player.earlyShifts + player.lateShifts);
		Assert.InRange(player.timeMillis, 20000, 26000);
		Assert.True(player.finishSpeed > 100f);
		Assert.True(player.timeTo60Millis < player.timeTo100Millis && player.timeTo100Millis < player.timeMillis);
		Assert.True(car.NitroCurrentTime < 2.5f);
		Assert.True(opponent.timeMillis > 0 && opponent.finishSpeed > 0f && opponent.timeTo60Millis != null);
		Assert.Equal(player.timeMillis < opponent.timeMillis, race.HasPlayerWon());
		Assert.True(race.HasPlayerWon());

		// The win overlay takes the player back to the menu.
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", Frame, 600));
	}

	// A car of the level on its own, driven by hand through its rules: revved to a perfect start,
	// shifted whenever its revs are of the given type, until it has covered the distance.
	static int DriveQuarterMile(Car car, Car.ShiftType shiftAt)
	{
		car.SetThrottle(true);
		while (car.CurrentPotentialShiftType != Car.ShiftType.Perfect)
			car.Tick(Frame, 0f);
		car.RaceStarted();
		float time = 0f, miles = 0f;
		for (; miles < 0.25f; time += Frame)
		{
			car.Tick(Frame, time);
			miles += car.Speed / 3600f * Frame;
			if (car.CurrentPotentialShiftType == shiftAt)
				car.ShiftUp();
		}
		return (int)(time * 1000f);
	}

	static Car NewCar(StatGroup stats, EngineProfile engine)
	{
		Car car = Part<Car>(new GameObject("Level").transform);
		car.Setup(stats, "Car_02", 1f);
		car.SetupEngine(engine);
		car.SetupModel(1, 1);
		car.SetupAudio(0);
		return car;
	}

	[Fact]
	public void PerfectShiftsBeatEarlyAndLateOnesAndNoShiftGoesPastTopGear()
	{
		NewRace();
		var stats = new StatGroup { Power = 140f };
		EngineProfile engine = GameData.instance.GetCar("2").GetEngineProfile(0);
		Car perfect = NewCar(stats, engine), early = NewCar(stats, engine), late = NewCar(stats, engine);

		int perfectTime = DriveQuarterMile(perfect, Car.ShiftType.Perfect);
		Assert.True(perfectTime < DriveQuarterMile(early, Car.ShiftType.Early2));
		Assert.True(perfectTime < DriveQuarterMile(late, Car.ShiftType.Late));
		Assert.True(perfect.HadPerfectRun());
		Assert.Equal(perfect.GearNum - 1, perfect.GetPerfectShiftCount());
		Assert.Equal(early.GearNum - 1, early.GetEarlyShiftCount());
		Assert.Equal(late.GearNum - 1, late.GetLateShiftCount());

		// The simulated time runs the same rules.
		Assert.InRange(Car.SimulateTime(stats, engine, 1f, 0, RaceDistance.Quarter), perfectTime - 300, perfectTime + 300);

		// No shift in neutral, during a shift or from top gear.
		Car fresh = NewCar(stats, engine);
		Assert.False(fresh.ShiftUp());
		fresh.RaceStarted();
		fresh.Tick(Frame, 0f);
		Assert.True(fresh.ShiftUp() && fresh.IsShifting);
		Assert.False(fresh.ShiftUp());
		Assert.Equal(perfect.MaxGear, perfect.GearNum);
		Assert.False(perfect.ShiftUp());
	}

	[Fact]
	public void EqualTimesGoToTheHigherFinishSpeed()
	{
		NewRace();
		StartLevel();
		control.player.time = control.opponent.time = 20000;
		control.player.finishSpeed = 110f;
		control.opponent.finishSpeed = 111f;
		control.RaceFinished();

		Assert.Equal(20001, Race.current.playerResult.timeMillis);
		Assert.Equal(20000, Race.current.opponentResult.timeMillis);
		Assert.False(Race.current.HasPlayerWon());
	}

	[Fact]
	public void PauseFreezesTheRaceUntilResumed()
	{
		NewRace();
		StartLevel();
		Launch();
		RunFrames(30, Frame);
		Engine.SendApplicationPause(false);
		int time = control.GetPlayerRaceTime();
		float speed = control.player.car.Speed, distance = control.opponent.distance;
		RunFrames(60, Frame);

		Assert.True(control.isPaused && ui.pauseWindow.IsActive());
		Assert.Equal(time, control.GetPlayerRaceTime());
		Assert.Equal(speed, control.player.car.Speed);
		Assert.Equal(distance, control.opponent.distance);

		ui.ResumeAction();
		RunFrames(30, Frame);
		Assert.False(control.isPaused || ui.pauseWindow.IsActive());
		Assert.True(control.GetPlayerRaceTime() > time + 400 && control.opponent.distance > distance);
	}

	[Fact]
	public void RestartChargesFuelAgainAndLoadsTheLevelThroughTheLoader()
	{
		NewRace();
		StartLevel();
		Launch();
		Race first = Race.current;
		int fuel = PlayerData.Fuel;

		ui.Restart();
		Assert.Equal(fuel - first.raceData.fuelCost, (int)PlayerData.Fuel);
		Assert.True(first.forfeited);
		Assert.NotSame(first, Race.current);
		Assert.False(Race.current.forfeited);

		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "level_01", Frame, 120));
		Assert.True(RaceLoader.instance && !control);
		LoadLevel();
		Assert.True(Engine.RunUntil(() => ui.input.IsActive() && !RaceLoader.instance, Frame, 120));
	}

	// The map's street race: its loader tells the race and a tip, hides itself once the level has
	// loaded, and the race takes the throttle with no key pressed. The menu's ambient sound gives way
	// to the carrier for the race and comes back after it.
	[Fact]
	public void StreetRaceFromTheMapShowsItsLoaderThenRaces()
	{
		MenuControl menu = MenuTests.OpenMenu();
		AmbientAudio ambient = AmbientAudio.Instance;
		Assert.True(ambient.ambientSource.GetComponent<AudioSource>().isPlaying);
		menu.ShowMap();
		menu.mapPane.Invoke("RookieAction", 0f);
		RunFrames(2);
		RaceData race = RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie);
		Assert.Same(race, Race.current.raceData);
		Assert.Equal(PlayerData.MaxFuel - race.fuelCost, (int)PlayerData.Fuel);
		var loader = Assert.IsType<NormalRaceLoader>(RaceLoader.instance);
		Assert.Equal(StringManager.Get(race.NameId), loader.raceNameDisplayNew.tmPro.text);
		Assert.Equal(StringManager.Get(race.DescriptionId), loader.descriptionDisplayNew.tmPro.text);
		Assert.StartsWith("hint_", loader.tipDisplay.id);
		Assert.Equal(StringManager.Get(loader.tipDisplay.id), loader.tipDisplay.GetComponent<TextMesh>().text);

		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "level_01", Frame, 120));
		LoadLevel();
		Assert.False(ui.input.IsActive());
		Assert.True(Engine.RunUntil(() => ui.input.IsActive() && !RaceLoader.instance, Frame, 120));
		Launch();
		Assert.True(ambient.carrierSource.Volume == 1f && !ambient.ambientSource.GetComponent<AudioSource>().isPlaying);
		RunRace();
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", Frame, 600));
		RunFrames(120, Frame);
		Assert.True(ambient.ambientSource.Volume == 1f && !ambient.carrierSource.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ForfeitIsALossAndReturnsToTheMenu()
	{
		NewRace();
		StartLevel();
		Launch();
		RunFrames(60, Frame);
		ui.QuitAction();

		Assert.True(Race.current.forfeited);
		Assert.False(Race.current.HasPlayerWon());
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", Frame, 600));
	}

	// The solo tutorial race: the countdown waits for the revs to reach the perfect point, and the
	// race holds at the first perfect shift point until the player shifts.
	[Fact]
	public void SoloTutorialStartsAtPerfectRevsAndHoldsForTheFirstShift()
	{
		NewRace();
		TutorialManager.Instance.Step = TutorialStep.SoloRace;
		Race.SetNew(TutorialManager.Instance.GetDueRace(), Race.current.playerCarParams);
		StartLevel();
		Car car = control.player.car;
		Touch(ThrottleFinger, ui.throttle, true);
		Assert.True(Engine.RunUntil(() => ui.countdown.IsPlaying(), Frame, 600));
		Assert.Equal(Car.ShiftType.Perfect, car.CurrentPotentialShiftType);
		Touch(ThrottleFinger, ui.throttle, false);

		Assert.True(Engine.RunUntil(() => Time.timeScale == 0f, Frame, 600));
		Assert.True(car.GearNum == 1 && car.CurrentPotentialShiftType == Car.ShiftType.Perfect);
		Tap(ShiftFinger, ui.gearUp);
		Assert.True(car.GearNum == 2 && Time.timeScale == 1f);
	}

	// The tutorial's opponent race, in the car that it gives: at third gear the nitro prompt holds the
	// race, shifting too, until the nitro is fired.
	[Fact]
	public void TutorialOpponentRaceHoldsAtThirdGearUntilTheNitroIsFired()
	{
		NewRace();
		TutorialManager.Instance.Step = TutorialStep.InitialOpponentRace;
		RaceData tutorial = TutorialManager.Instance.GetDueRace();
		Race.SetNew(tutorial, tutorial.playerCar);
		StartLevel();
		Launch();
		Car car = control.player.car;
		for (int frame = 0; car.GearNum < 3; frame++)
		{
			Assert.True(frame < 3000);
			float lastAngle = ArrowAngle();
			Engine.RunFrame(Frame);
			if (lastAngle > PerfectAngle() && ArrowAngle() <= PerfectAngle())
				Tap(ShiftFinger, ui.gearUp);
		}
		Assert.True(ui.GetComponentInChildren<RaceTutorialElements>().nitro.activeSelf && Time.timeScale == 0f);
		Tap(ShiftFinger, ui.gearUp);
		Assert.Equal(3, car.GearNum);

		Tap(NitroFinger, ui.nitroButton);
		Assert.True(car.NitroOn && Time.timeScale == 1f && !ui.GetComponentInChildren<RaceTutorialElements>().nitro.activeSelf);
		RunFrames(60, Frame);
		Assert.True(car.ShiftUp());
	}

	// The first touch after the loader hides lands on the skip button, not the throttle: the intro
	// ends at its last camera and only then can the car be revved.
	[Fact]
	public void ATouchDuringTheIntroSkipsItInsteadOfRevving()
	{
		NewRace();
		StartLevel(true);
		Tap(ThrottleFinger, ui.throttle);
		RunFrames(1, Frame);

		Assert.Equal(RaceControl.State.NotStarted, control.state);
		Assert.True(control.CanPause() && !ui.skipIntroCollider.activeSelf);
		Assert.True(control.cameraControl.introCameras[1].camera.gameObject.activeSelf);
		Launch();
	}

	[Fact]
	public void CamerasRunTheIntroThenChaseTheCarAndCutToTheEnd()
	{
		NewRace();
		StartLevel(true);
		RaceCameraControl cameras = control.cameraControl;
		RaceCamera chase = cameras.standardCamera;
		Assert.True(Engine.RunUntil(() => control.CanPause(), Frame, 60));
		Assert.False(cameras.introCameras[0].camera.gameObject.activeSelf);
		Assert.True(cameras.introCameras[1].camera.gameObject.activeSelf && !chase.IsActive());

		Launch();
		bool chased = false, shook = false, flashed = false;
		float widest = 0f;
		RunRace(() => {
			chased |= chase.IsActive() && !cameras.GetComponent<CameraLerper>();
			shook |= chase.nitroShake.enabled;
			flashed |= ui.overlay.activeSelf;
			widest = Mathf.Max(widest, chase.cam.fieldOfView);
		});
		Assert.True(chased && shook && widest > chase.fov);
		Assert.False(cameras.introCameras[1].camera.gameObject.activeSelf || chase.IsActive());
		FlashOnEnable endCamera = Object.FindObjectOfType<FlashOnEnable>();
		Assert.True(endCamera && endCamera.GetComponent<Camera>().enabled);
		Assert.True(flashed && ui.finishDisplay.banner.activeSelf);
	}
}
