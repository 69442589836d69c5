/*
 * Runs one drag race scene from setup to result. Start takes Race.current, picks the quarter or
 * half track variant, places the start and finish lines, and configures the player and an optional
 * opponent; the loader, or a one-second delay, then enables input and the intro cameras. Once
 * revving begins, Update drives Tick either once per frame or in fixed 0.0166 s slices. Each Tick
 * moves the cars, turns speed into distance in miles, checks the end cameras and checks for the
 * finish. When the player finishes, an unfinished opponent is simulated to a time, results are
 * stored on the Race, and the spawned RaceFinishedOverlay plays the win or loss sequence.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class RaceControl: MonoBehaviour {
	#region Protected Fields
	/// <summary>
	/// Converts track distances, which are kept in miles, to meters so they can be compared with
	/// the camera thresholds in CheckEndCameras.
	/// </summary>
	private const float Miles2Meters = 1609f; 

    private Race race;
	public TrackVariant quarterVariant;
	public TrackVariant halfVariant;
	/// <summary>
	/// Either quarterVariant or halfVariant, chosen in LoadCurrentRace; every race distance and
	/// world position is measured against it.
	/// </summary>
	private TrackVariant currentTrackVariant;

	public State state;

	public bool debugGUI = true;

	/// <summary>
	/// Race time at the end of the previous Tick; ProcessRacer interpolates a finish time between
	/// this value and raceTime.
	/// </summary>
	private float lastFrameRaceTime;
	/// <summary>
	/// Seconds of race clock. Tick advances it during revving too, but StartRace resets it to zero.
	/// </summary>
	private float raceTime;
    /// <summary>
    /// Frame time not yet used up, carried from one frame to the next while fixedStep is on.
    /// </summary>
    private float bufferTime;
	[Header("Refs")]
	public RaceUI ui;
	public Racer player;
	public Racer opponent;
    /// <summary>
    /// Set when the race data has no opponent; opponent updates are then skipped and the result
    /// always counts as a win.
    /// </summary>
    private bool isSoloRace;
    public RaceCameraControl cameraControl;

	public bool isPaused;
	/// <summary>
	/// Becomes true after the intro cameras finish, or as soon as the loader hides when there is no
	/// camera control; RaceWillEnd sets it back to false.
	/// </summary>
	private bool pausable;
	public static event Action<bool> PausedEvent;

	public static event Action WillEndEvent;

	public Transform startLine;
	public Transform finishLine;
	public RoadTextureSwapper roadTextureSwapper;
	#endregion

	#region Unity Methods
	void Awake() {
		Global.Init();
		ui.SetInputActive(false);

		// This is a static event, so OnDestroy must remove the handler again; otherwise a
		// destroyed controller would still be called.
		RaceLoader.LoaderHidden += LoaderHidden;
	}
		
	void Start() {
		
		Global.LateInit();
		// Must run before ui.SetCar, because it is what configures player.car.
		LoadCurrentRace();
		
		SetState(State.NotStarted);
		ui.SetCar(player.car);

		if(cameraControl) {
			cameraControl.control = this;
		}

		HandleLoader();

		// Time.timeScale persists across scene loads, so a value left by a pause or an end camera
		// is reset here.
		Time.timeScale = 1f;

		fixedStep = GameData.instance.fixedStep;

        Resources.UnloadUnusedAssets();

		// Created hidden now so that RaceFinished and RaceForfeited can play or destroy it later;
		// daily races get the daily sprites and scaling.
		finishedOverlay = RaceFinishedOverlay.Create(race.RaceVariant == RaceVariant.Daily);
		finishedOverlay.SetActive(false);

        StringManager.RefreshCurrentFont();
	}

	void LoadCurrentRace() {

		// With no race prepared, Race.SetDebug supplies one so the rest of setup has data to work
		// with.
		if(Race.current == null) {
			Race.SetDebug();
		}
		// Cache reference to the current race
		race = Race.current;

        // Configure the track according to the distance chosen by the player
		currentTrackVariant = (int) race.raceData.distance == 0 ? quarterVariant : halfVariant;
		// Fills the runtime-only worldDistance before anything reads the variant.
		currentTrackVariant.CalcWorldDistance();

		if(startLine) {
			startLine.SetLocalPositionZ(currentTrackVariant.worldCoordStart);
		}

		if(finishLine) {
			finishLine.SetLocalPositionZ(currentTrackVariant.worldCoordEnd);
		}

		if(cameraControl) {
			if(startLine) {
				cameraControl.SetupStartCam(startLine.position);
			}
			cameraControl.SetupEndCam(player.car.transform, currentTrackVariant.worldCoordEnd);
		}

		// An override tier, when present, replaces the race tier for car model setup.
		mapTier = race.raceData.mapTierOverride.HasValue ? race.raceData.mapTierOverride.Value : race.raceData.Tier;

		SetupRacers();

		// Set the race time to zero
		ui.SetTime(0);

		if(cameraControl) {
			// Weaker cars get a larger start chase multiplier. Power of 200 or less gives 1.0,
			// 1400 or more gives 0.55, and 800 gives (1 - 0.5) * 0.45 + 0.55 = 0.775.
			cameraControl.SetStartChaseMult((1 - Mathf.InverseLerp(200, 1400, player.stats.Power)) * 0.45f + 0.55f);
		}
    }

    void HandleLoader() {
		if(RaceLoader.instance) {
			RaceLoader.instance.GameLoadedAfterDelay(1f);
		} else {
        	// Without a loader nothing raises LoaderHidden, so it is called directly after the
        	// same one-second delay.
        	this.Invoke(LoaderHidden, 1f);
		}
    }

	void LoaderHidden() {
		ui.SetSkipColliderActive(true);
		ui.SetInputActive(true);
		if(cameraControl) {
			cameraControl.PlayCameras();
		} else {
			// With no intro cameras to wait for, pausing is allowed at once; otherwise
			// IntroCamerasFinished enables it.
			pausable = true;
		}
		TutorialManager tutorial = TutorialManager.Instance;
        if (tutorial.Step == TutorialStep.SoloRace)
        {
            Analytics.ReportFirebaseEvent("race_tutorial_1");
        }
	}

	public void SkipIntroCameras() {
		if(cameraControl) {
			cameraControl.SkipIntroCams();
		}
	}

	public void IntroCamerasFinished() {
		pausable = true;
		ui.FadeFromBlack();
		ui.SetSkipColliderActive(false);
	}

	void SetState(State state) {
		this.state = state;
		ui.SetForRaceState(state);
	}

	void SetupRacers() {
		SetupPlayer();
		SetupOpponent();
    }

	void SetupPlayer() {
		DebugPlayer debug = GetComponentInChildren<DebugPlayer>();
		CarParams args = null;
		// Starts at the mechanic boost when the race is boosted. In the non-debug path it is
		// further scaled by a rating factor when the player is not using their own car and a
		// rating override is set.
		float multiplier = race.isPlayerBoosted ? GameData.instance.mechanic.helpPowerMultiplier : 1f;
        CarColorPreset colorOverride = null;
        // Debug car settings apply only in a debug race, and only when the DebugPlayer child is
        // marked for use.
        if (race.isDebug && debug && debug.use) {
			args = debug.carParams;
            colorOverride = debug.colorOverride;
		}
		else {
			args = race.playerCarParams;
			colorOverride = args.GetColor();
			if(!race.UsePlayerCar) {
				multiplier *= race.playerRatingOverride > 0 ? GameUtils.GetPowerMultiplier(race.playerCarParams.Rating, race.playerRatingOverride) : 1f;
			}
        }

        CarData carData = CarManager.Instance.GetCar(args.id);

		// Daily races take the model override from DailyRaceData and skip the colour and decal
		// settings.
		if(race.RaceVariant != RaceVariant.Daily) {
	        player.car.Setup(args.Stats, carData.modelId, multiplier);
	        player.car.SetupModel(colorOverride, args.decalId, mapTier, carData.tier, args.GetDecalColor());
	    } else {
	        player.car.Setup(args.Stats, (race.raceData as DailyRaceData).carModelOverride, multiplier);
	        player.car.SetupModel(mapTier, carData.tier);
	    }
        player.car.SetupEngine(carData.GetEngineProfile(args.upgradeLevels.engine));
        player.car.SetupAudio(args.upgradeLevels.nitro);
        player.carId = args.id;
        player.car.tier = carData.tier;
        player.stats = args.Stats;
		// Cars start at the variant's start coordinate; from then on RefreshRacerPosition moves
		// them each Tick.
		player.car.SetPosition(currentTrackVariant.worldCoordStart);
    }

	void SetupOpponent() {
		// A missing opponent makes this a solo race, and the opponent Racer is left unconfigured.
		if(race.raceData.GetOpponent() != null) {
            Opponent args = null;
            DebugOpponent debug = GetComponentInChildren<DebugOpponent>();
            CarColorPreset colorOverride = null;
            // forceUse lets the debug opponent replace the real one even outside a debug race.
            if(debug && debug.use && (race.isDebug || debug.forceUse)) {
                args = debug.opponent;
                colorOverride = debug.colorOverride;
            } else {
				args = race.opponent;
				colorOverride = args.currentColor;

				if(args.carParams.IsColorRandom()) {
	                // The counter allows at most ten recolours. If every attempt still matches the
	                // player's colour, the last one is kept.
	                int mitigateSimilarColorAttempts = 0;
	                // Avoid giving the opponent the same colour as the player
	                while(colorOverride == race.playerCarParams.GetColor() && mitigateSimilarColorAttempts++ < 10)
	                {
	                    args.RefreshColor();
	                    colorOverride = args.currentColor;
	                }
				}
            }

			CarData carData = CarManager.Instance.GetCar(args.carParams.id);
			// A rating of zero or less leaves the opponent at base power.
			float multiplier = args.rating > 0 ? args.GetPowerMultiplier() : 1f;

            if (race.RaceVariant == RaceVariant.Tutorial)
            {
                // Tutorial opponents are cut to 80% of their power.
                multiplier *= 0.8f;
            }

            opponent.car.Setup(args.GetStats(), carData.modelId, multiplier);
            opponent.car.SetupEngine(carData.GetEngineProfile(args.carParams.upgradeLevels.engine));
            opponent.car.SetupModel(colorOverride, args.currentDecal, mapTier, carData.tier, args.carParams.GetDecalColor());
            opponent.car.SetupAudio(args.carParams.upgradeLevels.nitro);
            opponent.car.SetupForAI();
            opponent.car.tier = carData.tier;
			opponent.car.SetPosition(currentTrackVariant.worldCoordStart);

            isSoloRace = false;
        } else {
        	isSoloRace = true;
        }
    }

    public void CountdownStarted() {
		if(cameraControl) {
			cameraControl.CountdownStarted();
		}
    }

	public void CountdownAlmostFinished() {
		if(cameraControl) {
			cameraControl.RaceWillStart();
		}
	}

	public void CountdownFinished() {
		StartRace();
	}

	public void StartRevving() {
		// Only the first call has any effect. From this state on Update starts ticking, so the
		// cars already run while revving.
		if(state == State.NotStarted) {
			SetState(State.Revving);
			player.car.RevvingStarted();
            if (!isSoloRace)
            {
				opponent.car.RevvingStarted();
            }
		}
	}

	void StartRace() {
		player.car.RaceStarted();
		opponent.car.RaceStarted();
		// Discards the time accumulated while revving, so the race clock starts at the end of the
		// countdown.
		raceTime = 0f;
		SetState(State.Started);
		if(cameraControl) {
			cameraControl.StartChasingMainCam();
		}
	}

	/// <summary>
	/// Read from GameData in Start; when set, Update feeds Tick in constant slices instead of raw
	/// frame time.
	/// </summary>
	public bool fixedStep = false;
	void Update() {
		if(state != State.NotStarted) {
			float deltaTime = Time.deltaTime;

			if(!fixedStep) {
				Tick(deltaTime);
				return;
			} else if(!Mathf.Approximately(Time.timeScale, 0)) {
				bufferTime += deltaTime;
				const float fixedTimeStep = 0.0166f;
				// The slice scales with the time scale, so slow motion uses smaller steps. Example
				// at time scale 1 with a 0.04 s frame: two ticks of 0.0166 run, and 0.0068 s
				// carries over to the next frame.
				float timeStep = fixedTimeStep * Time.timeScale;

				bool doBuffer = bufferTime >= timeStep;

				int bufferTally = 0;
				while(doBuffer) {
					// 1. Clamp logic delta-time to the buffer-time, at most one time step
					deltaTime = Mathf.Clamp(bufferTime, 0, timeStep);

					// 2. Run game logic with constant time step;
					Tick(deltaTime);

					// 3. Deplete buffer time with constant step
					bufferTime -= deltaTime;
					doBuffer = bufferTime >= timeStep;
					bufferTally += 1;
				}
			}
		}
	}

	/// <summary>
	/// Order matters here. Each car is ticked, then its distance and finish are updated, then its
	/// transform is placed, so the camera and finish checks below read fresh values.
	/// </summary>
	void Tick(float deltaTime) {
		raceTime += deltaTime;
        player.car.Tick(deltaTime, raceTime);
		ProcessRacer(player, deltaTime);
		RefreshRacerPosition(player);

        if (!isSoloRace)
        {
			opponent.car.Tick(deltaTime, raceTime);
            ProcessRacer(opponent, deltaTime);
            RefreshRacerPosition(opponent);
        }

		// Once the player is fast enough, swap the road for a motion blurred texture
		CheckForMapBlur();

        // Check if the end cam needs to switch
        CheckEndCameras();

        // Check if the player has passed the finish line
        CheckForFinish();

        // Update time counter
        lastFrameRaceTime = raceTime;
	}

    // The player won't go at a constant speed the entire time, so
    // we have to keep the car where the game thinks it is
    void RefreshRacerPosition(Racer racer) {
        // Progress is distance divided by track distance, so 0 maps to the start coordinate and 1
        // to the finish coordinate.
        racer.car.SetPosition(Helper.ULerp(currentTrackVariant.worldCoordStart, currentTrackVariant.worldCoordEnd, racer.progress));
    }

    // Swap the road to a motion-blurred version for the remainder
    // of the race once the player is going fast enough.
    void CheckForMapBlur() {
        // The swapped flag makes this a one-time swap, triggered once the player's speed exceeds
        // 20.
        if (roadTextureSwapper && !roadTextureSwapper.swapped && player.car.Speed > 20f) {
            roadTextureSwapper.SwapTexture();
        }
    }

    void CheckForFinish() {
		// Only the player's finish ends the race. If the opponent finishes first, its time is
		// recorded by ProcessRacer and the race keeps running.
		if(state != State.Finished && player.finished) {
			if(!isSoloRace && !opponent.finished) {
				// Simulates the opponent's time now, so both results exist when RaceFinished
				// compares them.
				EstimateOpponentTime();
			}
            RaceFinished();
        }
    }

    /// <summary>
    /// Makes the close-finish check run only once, on the first Tick in which either car comes
    /// within endCameraDistance.
    /// </summary>
    private bool endCameraEvenFinishPassed = false;
    /// <summary>
    /// One-shot guard: once any end camera has been chosen, CheckEndCameras does nothing more.
    /// </summary>
    bool switchedToEndCam = false;
    private int mapTier;
    public ImprovedAudioSource unevenEndingAudio;
    public ImprovedAudioSource evenEndingAudio;
    public bool ignoreCloseEndCam;
    private RaceFinishedOverlay finishedOverlay;
    void CheckEndCameras() {
		if(cameraControl && !switchedToEndCam) {
			// Remaining distance in miles times 1609 gives meters; for example, 0.05 miles left is
			// about 80 m.
			bool playerAlmostFinished = (currentTrackVariant.distance - player.distance) * Miles2Meters < cameraControl.endCameraDistance;
			bool oppnAlmostFinished = (currentTrackVariant.distance - opponent.distance) * Miles2Meters < cameraControl.endCameraDistance;

			if(!endCameraEvenFinishPassed && (playerAlmostFinished || oppnAlmostFinished)) {
				if(!ignoreCloseEndCam) {
					// If the cars are not within endCameraDistanceDelta on this single check, the
					// close end cam is never tried again, and only the alternate end cam below
					// remains.
					endCameraEvenFinishPassed = true;
					// Switch to the regular end cam only when both cars are close to each other.
					if(Mathf.Abs(player.distance - opponent.distance) * Miles2Meters < cameraControl.endCameraDistanceDelta) {
						switchedToEndCam = true;
						cameraControl.SwitchToEndCam();
						if(evenEndingAudio) {
							evenEndingAudio.Play();
						}
						RaceWillEnd();
					}
				}
			}

			// Fallback when no end camera has been chosen yet: the player coming within
			// endCameraSoloDistance switches to the alternate end cam.
			bool playerFinish = (currentTrackVariant.distance - player.distance) * Miles2Meters < cameraControl.endCameraSoloDistance;
			if(playerFinish && !switchedToEndCam) {
				switchedToEndCam = true;
				cameraControl.SwitchToAltEndCam();
				if(unevenEndingAudio) {
					// Delays the audio start by 0.052 s relative to the camera switch.
					unevenEndingAudio.Invoke(unevenEndingAudio.Play, 0.052f);
				}
				RaceWillEnd();
			}
		}
	}

	void RaceWillEnd() {
		ui.RaceWillEnd();
		// No pausing once the ending sequence has begun.
		pausable = false;
		if(WillEndEvent != null) {
			WillEndEvent();
		}
	}

    void EstimateOpponentTime() {
        // The copy shares the opponent's Car but has its own distance and finish fields. The real
        // Racer's fields change only through the copy-back below.
        Racer oppn = new Racer(opponent);

        while(!oppn.finished) {

            // time delta
            raceTime += 0.1f;
            // Advances the shared race clock in 0.1 s steps. Because lastFrameRaceTime follows
            // each step, the finish time is interpolated within the step where the line is
            // crossed.
            oppn.car.Tick(0.1f);
            ProcessRacer(oppn, 0.1f);

            // In case the estimation finished the opponent,
            // update the temp count.
            lastFrameRaceTime = raceTime;
        }
        // copy stuff from temp oppn and add it to real one
        opponent.finished = true;
        // Only result fields are copied back; the real Racer's distance and progress stay where
        // the last frame left them.
        opponent.finishSpeed = oppn.finishSpeed;
        opponent.time = oppn.time;
        opponent.timeTo60 = oppn.timeTo60;
        opponent.timeTo100 = oppn.timeTo100;
    }

    /// <summary>
    /// Returns milliseconds: the live clock while racing, so 12.345 s gives 12345, and the recorded
    /// finish time otherwise.
    /// </summary>
    public int GetPlayerRaceTime() {
        if(state == State.Started) {
            if(player.finished) {
                return player.time;
            } else {
                return (int)(raceTime * 1000);
            }
        }
        return player.time;
    }

    public void ForceRaceWon() {
        if(state != State.Finished) {
            // Fixed times of 20 s against 21 s make the player win by one second through the
            // normal RaceFinished path.
            player.time = 20000;
            opponent.time = 21000;
            RaceFinished();
        }
    }

    public void ForceRaceLost() {
        if(state != State.Finished) {
            opponent.time = 20000;
            player.time = 21000;
            RaceFinished();
        }
    }

    public void RaceFinished() {
		SetState(State.Finished);

		// resolves problem where both times are exactly equal
		// then the higher finish speed wins the race
		if(player.time == opponent.time) {
			// Adds 1 ms to one side, so the strict less-than test below always has a winner.
			ResolveEqualTimes();
		}

		race.SetPlayerResult(player.GetRaceResult());
		race.SetOpponentResult(opponent.GetRaceResult());
        
		// Solo races always count as won.
		bool win = isSoloRace || player.time < opponent.time;

		ui.SetInputActive(false);
        ui.SetForFinished(win);

		if(player.car.HadPerfectRun()) {
			AchievementManager.Instance.AddPerfectRace();
		}

		TutorialManager tutorial = TutorialManager.Instance;
		if(win) {
			finishedOverlay.PlayForWin(null, 1f);
			tutorial.PlayerWonRace(race.RaceVariant);
		} else {
			tutorial.PlayerLostRace(race.RaceVariant);

			if(tutorial.Step == TutorialStep.InitialOpponentRace)
			{
				// Uses a post-increment. With a limit of 2, the first and second losses show the
				// retry popup and remove the overlay, and the third loss plays the loss overlay.
				if(tutorial.timesFailedOpponentRace++ < GameData.instance.tutorialData.maxStreetRaceRetries)
				{
					ui.ShowTutorialPopup("tutorial_opponent_try_again");
					ui.SuppressFade();
					Destroy(finishedOverlay.gameObject);
				}
				else
				{
					finishedOverlay.PlayForLoss(null, 1f);
				}
			}
			else
			{
				finishedOverlay.PlayForLoss(null, 1f);
			}
		}
    }

	public void RaceForfeited(bool restart = false) {
		SetState(State.Finished);

		// same equal time resolution as above
		if(player.time == opponent.time) {
			ResolveEqualTimes();
		}

		race.SetPlayerResult(player.GetRaceResult());
		race.SetOpponentResult(opponent.GetRaceResult());
        // RaceFinishedOverlay reads this when the menu loads, to decide whether to wait for an
        // interstitial ad.
        race.forfeited = true;

		ui.SetInputActive(false);

		if(restart == false) {
			finishedOverlay.PlayForQuit(null, 0f);
		} else {
            // A restart skips the overlay and reloads the map directly, after charging fuel and
            // preparing the restarted race.
            Destroy(finishedOverlay.gameObject);
			PlayerData.TrySpendingFuel(race.raceData.fuelCost, true);
			Race.SetRestart();
            // Boost for the next run is on while mechanic races remain, and one of them is spent
            // right after.
            Race.current.isPlayerBoosted = PlayerData.MechanicRaces > 0;
			ProfileData.AddPowerBoost();
			PlayerData.SpendMechanicRace();
			RaceLoader.LoadMap();
        }
	}

	void ResolveEqualTimes() {
		// Equal finish speeds fall back to a random pick: Random.Range with int bounds excludes 2,
		// so each side gets the extra millisecond half the time. Otherwise the slower finisher
		// gets it.
		if(player.finishSpeed == opponent.finishSpeed) {
			if(UnityEngine.Random.Range(0, 2) == 0) {
				player.time += 1;
			} else {
				opponent.time += 1;
			}
		} else if(player.finishSpeed > opponent.finishSpeed) {
			opponent.time += 1;
		} else {
			player.time += 1;
		}
	}

    /// <summary>
    /// Speed is divided by 3600 and multiplied by seconds, so with distances in miles the speed is
    /// per hour. For example, a speed of 120 over 0.0166 s adds about 0.00055 miles.
    /// </summary>
    void ProcessRacer(Racer racer, float deltaTime) {
		// The car moves a little each frame, so we add up its total distance
		// to compare with the distance to the finish.
        racer.distance += (racer.car.Speed / 3600f) * deltaTime;
		racer.progress = racer.distance / currentTrackVariant.distance;

        // Check for speed checkpoints
        if(!racer.finished) {
            // Because of the else-if, at most one checkpoint is recorded per Tick, so the 100 mark
            // can land one tick after the 60 mark.
            if(racer.timeTo60 == null && racer.car.Speed > 60) {
                racer.timeTo60 = (int)(raceTime * 1000);
            } else if(racer.timeTo100 == null && racer.car.Speed > 100) {
                racer.timeTo100 = (int)(raceTime * 1000);
            }
            // This is done late 99% of the time, as the distance will increase past the finish.
            if(racer.distance >= currentTrackVariant.distance) {
				// Interpolates the finish between the previous and the current Tick. If the helper
				// puts the line halfway between lastDistance and distance, with lastFrameRaceTime
				// 10.0 and raceTime 10.02, the time is 10.01 s, stored as 10010 ms.
				float result = Helper.ProgressWithinBounds(currentTrackVariant.distance, racer.lastDistance, racer.distance) * (raceTime - lastFrameRaceTime) + lastFrameRaceTime;
				racer.time = (int)(result * 1000);
				racer.finishSpeed = racer.car.Speed;
                racer.finished = true;
			}
        }

		// This is used to compare from each frame, assumes the initial distance to be 0.
		racer.lastDistance = racer.distance;
	}

	public void LoadMenu() {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
		// The after-boss scene is used only for a finished boss race; quitting during one goes to
		// the menu.
		var sceneName = (race.RaceVariant == RaceVariant.Boss && state == RaceControl.State.Finished) ? "AfterBossLoader" : "Menu";
		SceneManager.LoadSceneAsync(sceneName);
	}
	#endregion
	#region Custom Methods
		
	string GetTag() {
		return "[RaceControl] ";
	}

	#endregion
	#region Gameplay Methods
	public bool CanPause() {
		return pausable && state != State.Finished;
	}

	public void Pause() {
		// Checks only pausable; CanPause adds the check on the Finished state.
		if(pausable) {
			if(PausedEvent != null) {
				PausedEvent(true);
			}
			Time.timeScale = 0f;
			isPaused = true;
		}
	}

	public void Unpause() {
		if(PausedEvent != null) {
			PausedEvent(false);
		}
		Time.timeScale = 1f;
		isPaused = false;
	}

	public void QuitToMain() {
		RaceForfeited();
		// Restores the time scale to 1 and tells PausedEvent listeners that play resumed, after
		// the forfeit has been recorded.
		Unpause();
	}

	public void QuitToShop() {
		RaceForfeited();
		// Set after RaceForfeited, so it marks the race whose result was just stored.
		Race.current.quitToShop = true;
		Unpause();
	}

	public void RestartRace() {
		RaceForfeited(true);
		Unpause();
	}
    #endregion

	void OnDestroy() {
		RaceLoader.LoaderHidden -= LoaderHidden;
	}
	#region Sub Class/Struct Definitions
	/// <summary>
	/// Progress of one car during a race: distance in miles, progress as a fraction of the track,
	/// times in milliseconds, and checkpoint times left null until they are reached.
	/// </summary>
	[System.Serializable]
	public class Racer {
		public Car car;
		public string carId;
		public StatGroup stats;
		public int rating;

		public float distance;
		public float lastDistance;
		public float progress;

		public int time;
		public bool finished;
		public float finishSpeed;
        public int? timeTo60 = null;
        public int? timeTo100 = null;

		public Racer() {}

		/// <summary>
		/// Copies only the car reference and the progress fields; time, finishSpeed, stats, carId
		/// and rating start at their defaults.
		/// </summary>
		public Racer(Racer racer) {
			this.car = racer.car;
			this.distance = racer.distance;
			this.lastDistance = racer.lastDistance;
			this.progress = racer.progress;
			this.finished = racer.finished;
            this.timeTo60 = racer.timeTo60;
            this.timeTo100 = racer.timeTo100;
        }

		/// <summary>
		/// Combines the shift and start counts read from the car with this racer's finish speed and
		/// times.
		/// </summary>
		public Race.Result GetRaceResult() {
			var result = new Race.Result();

			result.perfectShifts = car.GetPerfectShiftCount();
			result.perfectStart = car.HadPerfectStart();
			result.earlyShifts = car.GetEarlyShiftCount();
			result.lateShifts = car.GetLateShiftCount();

			result.finishSpeed = finishSpeed;
			result.timeMillis = time;
			result.timeTo60Millis = timeTo60;
			result.timeTo100Millis = timeTo100;
			return result;
		}
	}

	/// <summary>
	/// NotStarted until revving begins, then Revving, Started from the end of the countdown, and
	/// Finished after a result or a forfeit.
	/// </summary>
	public enum State {
		NotStarted,
		Revving,
		Started,
		Finished,
		Stopped
	}

	/// <summary>
	/// Track layout in world z coordinates plus the race distance in miles; worldDistance is
	/// runtime-only and is filled by CalcWorldDistance.
	/// </summary>
	[System.Serializable]
	public class TrackVariant {
		public float worldCoordStart;
		public float worldCoordEnd;
		public float distance;
		[NonSerialized]
		public float worldDistance;

		public void CalcWorldDistance() {
			worldDistance = Math.Abs(worldCoordStart - worldCoordEnd);
		}
	}
    #endregion
}
