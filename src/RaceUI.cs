/*
 * Runs the race screen's heads-up display and touch controls, and passes player input on to the
 * race controller and the focused car. The controller pushes state in through SetCar,
 * SetForRaceState, SetForFinished and the countdown callbacks. Update polls the throttle and keys
 * every frame, drives the car, refreshes the shift button, clock, timer and progress bars, and
 * stores the last gear and shift type for change checks on the next frame. During the tutorial
 * several paths freeze Time.timeScale at 0 to show a prompt, and the matching dismissal handlers
 * set it back to 1. Flashes and fade-outs share one overlay material, animated by DOTween on
 * unscaled time.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RaceUI : MonoBehaviour, IEscapeBackable
{
    #region Fields

    /// <summary>
    /// Indexed by car tier. The player bar always uses entry 0 and the opponent bar uses its car's
    /// GetCarTier(), so tiers must fall in 0 to 5 to match these six entries.
    /// </summary>
    public Color[] progressBarColors =
    {
        new Color(0.72f, 0.72f, 0.72f),
        new Color(0.20f, 0.62f, 0.83f),
        new Color(0.52f, 0.76f, 0.16f),
        new Color(0.93f, 0.70f, 0.20f),
        new Color(0.89f, 0.20f, 0.16f),
        new Color(0.49f, 0.55f, 0.54f)
    };

    public RaceControl control;
    public MTouchSCamController input;

    [Space(20)] public RaceUIBoolButton throttle;
    public NitroButton nitroButton;
    public ShiftButton gearUp;
    public GameObject pauseButton;

    [Space(20)] public RaceClock clock;
    public RaceNitro nitroClock;
    /// <summary>
    /// Set by SetCar. Update skips car-driven work while this is null, but
    /// SetForRaceState(Started), the nitro action and the gear action use it directly.
    /// </summary>
    Car focusedCar;
    /// <summary>
    /// Latches the first throttle press so StartRevving runs only once for this component.
    /// </summary>
    bool startedRevving = false;

    public RaceCountdown countdown;
    public RaceProgressBar playerProgressBar;
    public RaceProgressBar opponentProgressBar;
    public TextMesh timeDisplay;

    private bool tutorialActive;
    private TutorialStep tutorialStep;
    /// <summary>
    /// Counts early-shift notices in this race. From the third one on, the inline notice is
    /// replaced by the restart popup.
    /// </summary>
    private int tutorialFails;
    private RaceTutorialElements tutorialElements;

    public RacePauseWindow pauseWindow;
    public GameObject overlay;
    public Material overlayMat;
    /// <summary>
    /// Reused flash tween, kept alive with autokill off and killed in OnDestroy.
    /// </summary>
    private Tweener flashTween;
    public GameObject fadeOverlay;

    public GameObject skipIntroCollider;
    public FinishDisplay finishDisplay;

    public float townReflectionSpeedFactor = 0.1f;
    public float townReflectionMaxAlpha = 0.15f;
    public float townReflectionMaxAlphaSpeed = 100f;
    public GameObject[] townReflectionObjects;
    public Material[] townReflectionMats;

    /// <summary>
    /// Previous frame's potential shift type and gear. They are written at the end of Update, so
    /// the tutorial late-shift check and the gear-change check compare against the prior frame.
    /// </summary>
    private Car.ShiftType lastShiftType;
    private int lastGear;

    /// <summary>
    /// Once SuppressFade sets this, FadeOut does nothing. Nothing in this class clears it again.
    /// </summary>
    private bool suppressFade;
    private bool raceEnding;
    private bool isFirstSession;
    private RaceVariant raceVariant;

    /// <summary>
    /// Set while the nitro prompt is shown, so GearUpAction ignores shifts until NitroAction clears
    /// it.
    /// </summary>
    private bool tutorialNitroShiftBlock;

    #endregion Fields

    #region Actions

    void Awake()
    {
        // The tutorial counts as active until the manager is done or the ZeroRacesAfterRanking
        // step is done. The step is cached once here, so later changes to TutorialManager.Step are
        // not seen through tutorialStep.
        tutorialActive = !TutorialManager.Instance.IsDone()
                         && !TutorialManager.Instance.StepIsDone(TutorialStep.ZeroRacesAfterRanking);

        tutorialStep = TutorialManager.Instance.Step;
        tutorialElements = GetComponentInChildren<RaceTutorialElements>();

        // Paired with Deregister in OnDestroy.
        EscapeButtonHandler.Register(this);
    }

    void Start()
    {
        CreateFlashTween();

        raceVariant = Race.current.RaceVariant;
        if (raceVariant == RaceVariant.Daily)
            pauseWindow.SetForDaily();

        playerProgressBar.SetBarColor(progressBarColors[0]);

        isFirstSession = GameSessionInfo.IsFirst();

        Race race = Race.current;
        // The opponent bar is recolored only when an opponent exists; solo races keep its default
        // color.
        if (race.opponent != null)
            opponentProgressBar.SetBarColor(progressBarColors[race.opponent.GetCarTier()]);

        // Each tutorial stage shows one hint: rev in the solo race, perfectEssential in the first
        // opponent race, and keepGreen in any later step. The last two are pinned at the clock's
        // perfect point.
        if (tutorialActive)
        {
            if (tutorialStep == TutorialStep.SoloRace)
            {
                tutorialElements.rev.SetActive(true);
            }
            else if (tutorialStep == TutorialStep.InitialOpponentRace)
            {
                tutorialElements.perfectEssential.SetActive(true);
                tutorialElements.perfectEssential.transform.SetPositionXY(clock.perfectPoint.position);
            }
            else
            {
                tutorialElements.keepGreen.SetActive(true);
                tutorialElements.keepGreen.transform.SetPositionXY(clock.perfectPoint.position);
            }

            if (Race.current.RaceVariant == RaceVariant.Tutorial && pauseButton)
                pauseButton.SetActive(false);
        }

        // On weaker hardware the reflection objects are hidden, but Update still writes to their
        // materials.
        if (!Device.IsHardwareDecent())
        {
            for (int i = 0; i < townReflectionObjects.Length; i++)
            {
                townReflectionObjects[i].SetActive(false);
            }
        }
    }

    public void RaceWillEnd()
    {
        pauseButton.SetActive(false);
    }

    public void FadeFromBlack()
    {
        fadeOverlay.SetActive(true);
        // Fades the overlay material's alpha from its current value to 0 over one second, then
        // hides the object. HideFadeOverlay checks that the object still exists, because the tween
        // can finish after it has been destroyed.
        fadeOverlay.GetComponent<Renderer>().material.DOFade(0f, 1f).OnComplete(HideFadeOverlay);
    }

    private void HideFadeOverlay()
    {
        if (fadeOverlay)
            fadeOverlay.SetActive(false);
    }

    public void SetForRaceState(RaceControl.State state)
    {
        // NotStarted and Revving leave only the throttle visible. Started hides the throttle,
        // allows shifting, and allows nitro only if the car still has nitro time. Finished locks
        // every control. Any other value throws.
        switch (state)
        {
            case RaceControl.State.NotStarted:

                nitroButton.pressable = false;
                throttle.SetActive(true);
                gearUp.pressable = false;
                break;

            case RaceControl.State.Revving:

                nitroButton.pressable = false;
                throttle.SetActive(true);
                gearUp.pressable = false;
                break;

            case RaceControl.State.Started:

                // Needs SetCar to have run first.
                nitroButton.pressable = focusedCar.NitroCurrentTime > 0f;
                throttle.SetActive(false);
                gearUp.pressable = true;

                clock.RaceStarted();
                break;

            case RaceControl.State.Finished:

                nitroButton.pressable = false;
                throttle.SetActive(false);
                gearUp.pressable = false;
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void StartCountdown()
    {
        // This guard stops repeated calls from restarting a countdown that is already playing.
        // Update makes such a call every frame during solo-tutorial revving.
        if (!countdown.IsPlaying())
        {
            countdown.Play(CountdownFinished);
            control.CountdownStarted();

            // CountdownAlmostFinished is scheduled through Invoke for 2.5 seconds later,
            // separately from when CountdownFinished fires.
            control.Invoke(control.CountdownAlmostFinished, 2.5f);

            // Start analytics are recorded only in a first session with the tutorial active. The
            // zone, ranking and boss events also need the race variant to match the step, so any
            // other race played during those steps records nothing.
            if (isFirstSession && tutorialActive)
            {
                switch (tutorialStep)
                {
                    case TutorialStep.SoloRace:
                        Analytics.AddPendingEvent("1st_session_1tut", new Dictionary<string, object>
                        {
                            { "tut_race1_start", 1 }
                        });
                        break;

                    case TutorialStep.InitialOpponentRace:
                    case TutorialStep.InitialOpponentRaceLost:
                        Analytics.AddPendingEvent("1st_session_2tut", new Dictionary<string, object>
                        {
                            { "tut_race2_start", 1 }
                        });
                        break;

                    case TutorialStep.ZoneRace:
                    case TutorialStep.ZoneRaceExplained:
                        if (raceVariant == RaceVariant.Zone)
                        {
                            Analytics.AddPendingEvent("1st_session_street", new Dictionary<string, object>
                            {
                                { "street_start", 1 }
                            });
                        }
                        break;

                    case TutorialStep.InfluenceRace:
                    case TutorialStep.InfluenceRaceExplained:
                        if (raceVariant == RaceVariant.Influence)
                        {
                            Analytics.AddPendingEvent("1st_session_ranking", new Dictionary<string, object>
                            {
                                { "ranking_start", 1 }
                            });
                        }
                        break;

                    case TutorialStep.BossRace:
                    case TutorialStep.BossRaceExplained:
                        if (raceVariant == RaceVariant.Boss)
                        {
                            Analytics.AddPendingEvent("1st_session_boss", new Dictionary<string, object>
                            {
                                { "boss_start", 1 }
                            });
                        }
                        break;
                }
            }
        }
    }

    public void CountdownFinished()
    {
        // Outside the tutorial, and in tutorial steps other than the first two races, this just
        // forwards to control.CountdownFinished. These checks read the live TutorialManager step,
        // not the cached one.
        if (tutorialActive)
        {
            tutorialElements.keepGreen.SetActive(false);
            if (TutorialManager.Instance.Step == TutorialStep.SoloRace)
            {
                control.CountdownFinished();

                // Maps the start shift to an analytics label. VeryEarly and Early1-3 give Early,
                // Good and Perfect give Perfect, and Late gives Too Late; any other value sends an
                // empty string.
                string shiftName = string.Empty;
                switch (focusedCar.GetStartShiftType())
                {
                    case Car.ShiftType.VeryEarly:
                    case Car.ShiftType.Early1:
                    case Car.ShiftType.Early2:
                    case Car.ShiftType.Early3:
                        shiftName = "Early";
                        break;

                    case Car.ShiftType.Good:
                    case Car.ShiftType.Perfect:
                        shiftName = "Perfect";
                        break;

                    case Car.ShiftType.Late:
                        shiftName = "Too Late";
                        break;
                }

                Analytics.ReportFirebaseEvent("tutorial_input", "shift_name", shiftName);
            }
            else if (TutorialManager.Instance.Step == TutorialStep.InitialOpponentRace)
            {
                // In the first opponent race a non-perfect start counts as a failure. While
                // failures stay below maxPerfectRetries, the race is held: time freezes,
                // control.CountdownFinished is skipped and a popup offers
                // TutorialQuickRestartAction. With maxPerfectRetries of 3, the first and second
                // failures show the popup and the third lets the race start anyway.
                if (focusedCar.CurrentPotentialShiftType != Car.ShiftType.Perfect)
                {
                    TutorialManager.Instance.timesFailedPerfectStart++;
                    if (TutorialManager.Instance.timesFailedPerfectStart <
                        GameData.instance.tutorialData.maxPerfectRetries)
                    {
                        Time.timeScale = 0f;
                        ShowTutorialPopup("tutorial_perfect_start_try_again", "TutorialQuickRestartAction");
                    }
                    else
                    {
                        control.CountdownFinished();
                    }
                }
                else
                {
                    control.CountdownFinished();
                }
            }
            else
            {
                control.CountdownFinished();
            }
        }
        else
        {
            control.CountdownFinished();
        }
    }

    public void SetCar(Car car)
    {
        focusedCar = car;
        clock.SetCar(car);

        // Cars without nitro get a disabled button; all others start at state 0.
        if (!car.HasNitro) nitroButton.SetDisabled();
        else nitroButton.SetState(0);

        nitroClock.SetCar(car);
    }

    public void SetProgresses(float playerProgress, float opponentProgress)
    {
        playerProgressBar.Set(playerProgress);
        opponentProgressBar.Set(opponentProgress);
    }

    public void SetTime(int time)
    {
        // The value is formatted as milliseconds, as returned by GetPlayerRaceTime.
        timeDisplay.text = FormatHelper.FormatTimeMillis(time, true);
    }

    void CreateFlashTween()
    {
        // Builds the tween only when none exists or the previous one was killed, so Flash can call
        // this every time.
        if (flashTween == null || !flashTween.IsActive())
        {
            // Animates overlay alpha from 1 to 0 over one second with InQuad easing on unscaled
            // time, so flashes still play while timeScale is 0. Autokill off and an immediate
            // pause keep the tween parked for reuse, and on completion it hides the overlay.
            flashTween = DOTween.To(delegate(float progress) { overlayMat.SetAlpha(progress); }, 1, 0, 1f)
                .SetEase(Ease.InQuad)
                .OnComplete(HideFlashOverlay)
                .SetUpdate(true);

            flashTween.SetAutoKill(false);
            flashTween.Pause();
        }
    }

    private void HideFlashOverlay()
    {
        if (overlay)
            overlay.SetActive(false);
    }

    public void Flash(float time)
    {
        CreateFlashTween();
        overlay.SetActive(true);
        overlayMat.SetAlpha(1);
        // ChangeStartValue resets the start alpha to 1 and the duration to time. Restart then
        // replays from the beginning, including the delay, and -1 keeps the existing delay.
        flashTween.ChangeStartValue(1f, time);
        flashTween.Restart(true, -1);
    }

    public void FadeOut(float time)
    {
        // Unlike Flash, each call creates a new tween that fades alpha from 0 to 1 over time
        // seconds on unscaled time. The overlay stays visible afterward.
        if (!suppressFade)
        {
            overlay.SetActive(true);
            overlayMat.SetAlpha(0);
            DOTween.To(delegate(float progress) { overlayMat.SetAlpha(progress); }, 0, 1, time)
                .SetEase(Ease.InQuad)
                .SetUpdate(true);
        }
    }

    public void SuppressFade()
    {
        suppressFade = true;
        overlay.SetActive(false);
    }

    #endregion Actions

    #region Inputs

    void Update()
    {
        // Car-dependent work waits until SetCar has run; the timer and progress bars below update
        // every frame regardless.
        if (focusedCar)
        {
            if (!startedRevving)
            {
                // The first throttle press, by touch or the V key, starts revving. Outside the
                // solo tutorial it also starts the countdown at once. The solo tutorial instead
                // waits until the rev reaches the perfect zone, checked further down.
                if (throttle.isPressed || Input.GetKey(KeyCode.V))
                {
                    startedRevving = true;
                    control.StartRevving();

                    if (!tutorialActive || tutorialStep != TutorialStep.SoloRace)
                        StartCountdown();
                }
            }

            // The throttle is on only while the button or V is held, so it is written every frame.
            focusedCar.SetThrottle(throttle.isPressed || Input.GetKey(KeyCode.V));

            // In top gear there is no upshift, so the button shows the VeryEarly (state 0) look.
            if (focusedCar.GearNum == focusedCar.MaxGear)
                gearUp.SetShift(Car.ShiftType.VeryEarly);
            else
                gearUp.SetShift(focusedCar.CurrentPotentialShiftType);

            // Reflection scroll speed scales with car speed, and alpha ramps linearly up to
            // townReflectionMaxAlpha at townReflectionMaxAlphaSpeed. With the defaults, speed 50
            // gives _Speed 5 and alpha 0.5 × 0.15 = 0.075, and any speed of 100 or more caps alpha
            // at 0.15.
            for (int i = 0; i < townReflectionMats.Length; i++)
            {
                townReflectionMats[i].SetFloat("_Speed", focusedCar.Speed * townReflectionSpeedFactor);

                townReflectionMats[i].SetAlpha(Mathf.InverseLerp(0f,
                    townReflectionMaxAlphaSpeed, focusedCar.Speed) * townReflectionMaxAlpha);
            }

            if (tutorialActive)
            {
                if (tutorialStep == TutorialStep.SoloRace)
                {
                    if (control.state == RaceControl.State.Revving
                        && focusedCar.CurrentPotentialShiftType == Car.ShiftType.Perfect)
                    {
                        StartCountdown();
                        tutorialElements.rev.SetActive(false);
                    }

                    // When the car is racing in first gear and hits the perfect window, time
                    // freezes and the shift hint appears. GearUpAction unfreezes time when the
                    // player shifts.
                    if (control.state == RaceControl.State.Started
                        && focusedCar.CurrentPotentialShiftType == Car.ShiftType.Perfect
                        && focusedCar.GearNum == 1)
                    {
                        clock.ForceRefreshArrow();
                        Time.timeScale = 0f;
                        tutorialElements.shift.SetActive(true);
                    }
                }
                else if (tutorialStep == TutorialStep.InitialOpponentRace)
                {
                    if (control.state == RaceControl.State.Started)
                    {
                        tutorialElements.perfectEssential.SetActive(false);
                    }

                    // Entering the Late zone, compared with last frame, in a gear above 0
                    // schedules the gear-shift reminder for one second later; Reinvoke replaces
                    // any pending call. Leaving Late, or the race finishing, cancels it and hides
                    // the reminder.
                    if (focusedCar.CurrentPotentialShiftType == Car.ShiftType.Late
                        && lastShiftType != Car.ShiftType.Late
                        && focusedCar.GearNum != 0)
                    {
                        this.Reinvoke(TutorialLateNoticeShow, 1f);
                    }
                    else if (focusedCar.CurrentPotentialShiftType != Car.ShiftType.Late
                        && lastShiftType == Car.ShiftType.Late
                        || control.state == RaceControl.State.Finished)
                    {
                        this.CancelInvoke(TutorialLateNoticeShow);
                        TutorialLateNoticeHide();
                    }
                }
            }

            // Fires on the frame the gear number changes, compared with lastGear from the previous
            // frame.
            if (focusedCar.GearNum != lastGear)
            {
                clock.GearShifted();
            }
        }

        SetTime(control.GetPlayerRaceTime());
        // Progress is clamped to 0..1 before it reaches the bars, so 1.04 past the line shows as
        // 1.
        SetProgresses(Mathf.Clamp01(control.player.progress), Mathf.Clamp01(control.opponent.progress));

        // Saved after all the comparisons above, so the next frame sees this frame's values.
        if (focusedCar)
        {
            lastShiftType = focusedCar.CurrentPotentialShiftType;
            lastGear = focusedCar.GearNum;
        }

        // The N and B keys trigger nitro and an upshift.
        if (Input.GetKeyDown(KeyCode.N))
            NitroAction();

        if (Input.GetKeyDown(KeyCode.B))
            GearUpAction();
    }
#endregion Input

    #region Display

    public void SetForFinished(bool playerWon)
    {
        // Finish analytics use the same gating as StartCountdown. The zone, ranking and boss
        // branches also report their pending event bucket right away.
        if (isFirstSession && tutorialActive)
        {
            switch (tutorialStep)
            {
                case TutorialStep.SoloRace:
                    Analytics.AddPendingEvent("1st_session_1tut", new Dictionary<string, object>
                    {
                        { "tut_race1_finish", 1 }
                    });
                    break;

                case TutorialStep.InitialOpponentRace:
                case TutorialStep.InitialOpponentRaceLost:
                    Analytics.AddPendingEvent("1st_session_2tut", new Dictionary<string, object>
                    {
                        { "tut_race2_finish", 1 }
                    });
                    break;

                case TutorialStep.ZoneRace:
                case TutorialStep.ZoneRaceExplained:
                    if (raceVariant == RaceVariant.Zone)
                    {
                        Analytics.AddPendingEvent("1st_session_street", new Dictionary<string, object>
                        {
                            { "street_finish", 1 }
                        });

                        Analytics.ReportPendingEvent("1st_session_street");
                    }
                    break;

                case TutorialStep.InfluenceRace:
                case TutorialStep.InfluenceRaceExplained:
                    if (raceVariant == RaceVariant.Influence)
                    {
                        Analytics.AddPendingEvent("1st_session_ranking", new Dictionary<string, object>
                        {
                            { "ranking_finish", 1 }
                        });

                        Analytics.ReportPendingEvent("1st_session_ranking");
                    }
                    break;

                case TutorialStep.BossRace:
                case TutorialStep.BossRaceExplained:
                    if (raceVariant == RaceVariant.Boss)
                    {
                        Analytics.AddPendingEvent("1st_session_boss", new Dictionary<string, object>
                        {
                            { "boss_finish", 1 }
                        });

                        Analytics.ReportPendingEvent("1st_session_boss");
                    }
                    break;
            }
        }

        // A race that ends while paused goes through ResumeAction, which unpauses only if the
        // pause window closes.
        if (control.isPaused)
            ResumeAction();
    }

    #endregion Display

    #region UIActions

    void StartNitro()
    {
        focusedCar.StartNitro();
        // NitroEnded is scheduled for the car's remaining nitro time, read right after StartNitro.
        // The button is locked now, and NitroEnded later disables it.
        this.Invoke(NitroEnded, focusedCar.NitroCurrentTime);
        nitroButton.SetState(1);
        nitroButton.pressable = false;
        nitroClock.NitroStarted();
    }

    void NitroEnded()
    {
        nitroButton.SetDisabled();
        nitroClock.NitroStopped();
    }

    void LoadMenu()
    {
        control.LoadMenu();
    }

    public void SetSkipColliderActive(bool active)
    {
        skipIntroCollider.SetActive(active);
    }

    public void SetInputActive(bool active)
    {
        input.Toggle(active);
    }

    public void EscapeButtonAction()
    {
        // Escape is handled in priority order. A loaded race loader is hidden first. Otherwise,
        // and only while input is active, the restart popup triggers a restart, an early-shift
        // notice is dismissed, a pause is resumed, or a visible pause button opens the pause
        // window.
        if (RaceLoader.instance != null && RaceLoader.instance.isLoaded)
        {
            RaceLoader.instance.Hide();
        }
        else if (input.IsActive())
        {
            if (tutorialElements.tutorialRestartPopup.activeSelf)
                TutorialRestartAction();
            else if (tutorialElements.tooFast.activeSelf)
                TutorialEarlyNoticeHide();
            else if (control.isPaused)
                ResumeAction();
            else if (pauseButton.activeSelf)
                PauseAction();
        }
    }

    public void Restart()
    {
        control.RestartRace();
    }

    public void QuitToShop()
    {
        control.QuitToShop();
    }

    void OnDestroy()
    {
        EscapeButtonHandler.Deregister(this);
        // The flash tween has autokill off, so it must be killed here.
        flashTween.Kill();
    }

    void SkipIntroAction()
    {
        control.SkipIntroCameras();
    }

    void GearUpAction()
    {
        // While the tutorial nitro prompt is up, shifting is ignored until nitro is used.
        if (tutorialNitroShiftBlock)
            return;

        // All the feedback below runs only when the car accepts the shift.
        bool gearUpSuccess = focusedCar.ShiftUp();
        if (gearUpSuccess)
        {
            clock.UseArrowSpeed();

            if (tutorialActive)
            {
                if (tutorialStep == TutorialStep.SoloRace)
                {
                    // Undoes the freeze that Update set when the solo tutorial reached the perfect
                    // window. A shift that is neither Late nor Perfect schedules the early notice
                    // 0.2 s later.
                    Time.timeScale = 1f;
                    tutorialElements.shift.SetActive(false);
                    Car.ShiftType shiftType = focusedCar.CurrentPotentialShiftType;
                    if (shiftType != Car.ShiftType.Late && focusedCar.CurrentPotentialShiftType !=
                        Car.ShiftType.Perfect)
                        this.Reinvoke(TutorialEarlyNoticeShow, 0.2f);

                    int gearNum = focusedCar.GearNum;
                    if (gearNum == 2)
                        Analytics.ReportFirebaseEvent("first_gear_change_tutorial_input");
                }
                else if (tutorialStep == TutorialStep.InitialOpponentRace)
                {
                    // In the first opponent race, the shift into second gear and above can trigger
                    // the early notice. Reaching third gear with unused nitro freezes the game for
                    // the nitro prompt.
                    if (focusedCar.GearNum > 1
                        && focusedCar.CurrentPotentialShiftType != Car.ShiftType.Late
                        && focusedCar.CurrentPotentialShiftType != Car.ShiftType.Perfect)
                        this.Reinvoke(TutorialEarlyNoticeShow, 0.2f);

                    if (focusedCar.GearNum == 3 && !focusedCar.NitroOn && focusedCar.NitroCurrentTime > 0f)
                        TutorialNitroPromptShow();
                }
                else
                {
                    // Later tutorial races show a small marker at the perfect point instead. A
                    // Perfect shift shows none, a Late one shows the too-late marker, and any
                    // other type shows the too-fast marker.
                    if (focusedCar.CurrentPotentialShiftType == Car.ShiftType.Perfect)
                    {
                        tutorialElements.shortTooFast.SetActive(false);
                        tutorialElements.shortTooLate.SetActive(false);
                    }
                    else if (focusedCar.CurrentPotentialShiftType != Car.ShiftType.Late)
                    {
                        tutorialElements.shortTooFast.SetActive(true);
                        tutorialElements.shortTooFast.transform.SetPositionXY(clock.perfectPoint.position);

                        tutorialElements.shortTooLate.SetActive(false);
                    }
                    else
                    {
                        tutorialElements.shortTooFast.SetActive(false);

                        tutorialElements.shortTooLate.SetActive(true);
                        tutorialElements.shortTooLate.transform.SetPositionXY(clock.perfectPoint.position);
                    }
                }

                // First-shift analytics fire when the car reaches second gear. The first opponent
                // race has no entry here.
                if (isFirstSession && focusedCar.GearNum == 2)
                {
                    switch (tutorialStep)
                    {
                        case TutorialStep.SoloRace:
                            Analytics.AddPendingEvent("1st_session_1tut", new Dictionary<string, object>
                            {
                                { "tut_race1_1st_shift", 1 }
                            });
                            break;

                        case TutorialStep.ZoneRace:
                        case TutorialStep.ZoneRaceExplained:
                            if (raceVariant == RaceVariant.Zone)
                            {
                                Analytics.AddPendingEvent("1st_session_street", new Dictionary<string, object>
                                {
                                    { "street_1st_shift", 1 }
                                });
                            }
                            break;

                        case TutorialStep.InfluenceRace:
                        case TutorialStep.InfluenceRaceExplained:
                            if (raceVariant == RaceVariant.Influence)
                            {
                                Analytics.AddPendingEvent("1st_session_ranking", new Dictionary<string, object>
                                {
                                    { "ranking_1st_shift", 1 }
                                });
                            }
                            break;

                        case TutorialStep.BossRace:
                        case TutorialStep.BossRaceExplained:
                            if (raceVariant == RaceVariant.Boss)
                            {
                                Analytics.AddPendingEvent("1st_session_boss", new Dictionary<string, object>
                                {
                                    { "boss_1st_shift", 1 }
                                });
                            }
                            break;
                    }
                }
            }
        }
    }

    public void ShowTutorialPopup()
    {
        // All three overloads freeze time and point the popup button at a method by name. This one
        // keeps the current text and does not re-enable input; the other two do both.
        Time.timeScale = 0f;
        tutorialElements.tutorialRestartPopup.SetActive(true);
        tutorialElements.tutorialPopupButton.methodToCall = "TutorialRestartAction";
    }

    public void ShowTutorialPopup(string textId)
    {
        Time.timeScale = 0f;
        tutorialElements.tutorialRestartPopup.SetActive(true);
        tutorialElements.tutorialPopupText.RefreshWithId(textId);
        tutorialElements.tutorialPopupButton.methodToCall = "TutorialRestartAction";

        SetInputActive(true);
    }

    public void ShowTutorialPopup(string textId, string action)
    {
        Time.timeScale = 0f;
        tutorialElements.tutorialRestartPopup.SetActive(true);
        tutorialElements.tutorialPopupText.RefreshWithId(textId);
        tutorialElements.tutorialPopupButton.methodToCall = action;

        SetInputActive(true);
    }

    void TutorialEarlyNoticeShow()
    {
        // The first two early shifts in a race pause time and show an inline notice, and from the
        // third on the restart popup appears instead. In the solo race the tap variant has no
        // timer. Elsewhere the notice hides itself after changedTooFastDuration of real time,
        // because the sequence ignores timeScale.
        tutorialFails++;

        Time.timeScale = 0f;

        if (tutorialFails < 3)
        {
            clock.TutorialShiftedTooFast();

            if (TutorialManager.Instance.Step == TutorialStep.SoloRace)
            {
                tutorialElements.tooFastTap.SetActive(true);
                tutorialElements.tooFastTap.transform.SetPositionXY(clock.perfectPoint.position);
            }
            else
            {
                tutorialElements.tooFast.SetActive(true);
                tutorialElements.tooFast.transform.SetPositionXY(clock.perfectPoint.position);

                DOTween.Sequence().AppendInterval(GameData.instance.tutorialData.changedTooFastDuration)
                    .OnComplete(TutorialEarlyNoticeHide).SetUpdate(true);
            }

            // Shifting and pausing are blocked while the notice is up. TutorialEarlyNoticeHide
            // re-enables shifting.
            gearUp.pressable = false;
            pauseButton.SetActive(false);
        }
        else
        {
            ShowTutorialPopup("tutorial_too_fast_popup");
        }
    }

    void TutorialEarlyNoticeHide()
    {
        Time.timeScale = 1f;

        clock.TutorialNoticeEnded();
        tutorialElements.tooFast.SetActive(false);
        tutorialElements.tooFastTap.SetActive(false);

        gearUp.pressable = true;
    }

    void TutorialLateNoticeShow()
    {
        tutorialElements.gearShiftReminder.SetActive(true);
    }

    void TutorialLateNoticeHide()
    {
        tutorialElements.gearShiftReminder.SetActive(false);
    }

    void TutorialNitroPromptShow()
    {
        Time.timeScale = 0f;

        tutorialElements.nitro.SetActive(true);

        tutorialNitroShiftBlock = true;
    }

    void TutorialRestartAction()
    {
        SetInputActive(false);
        // Full restart: input turns off, the restart is flagged, the map reloads, time unfreezes,
        // and the repeat counter for the first two tutorial races goes up.
        Race.SetRestart();
        RaceLoader.LoadMap();
        Time.timeScale = 1f;
        if (tutorialStep == TutorialStep.SoloRace)
            AdditionalAnalyticsData.timesRepeatedFirstSoloRace++;
        else if (tutorialStep == TutorialStep.InitialOpponentRace)
            AdditionalAnalyticsData.timesRepeatedFirstOpponentRace++;
    }

    void TutorialQuickRestartAction()
    {
        // Restarts in place. It replays the countdown, which has finished so the IsPlaying guard
        // passes, then puts the controller back into Revving, closes the popup and unfreezes time.
        StartCountdown();
        control.state = RaceControl.State.Revving;
        tutorialElements.tutorialRestartPopup.SetActive(false);
        Time.timeScale = 1f;
        if (tutorialStep == TutorialStep.SoloRace)
            AdditionalAnalyticsData.timesRepeatedFirstSoloRace++;
        else if (tutorialStep == TutorialStep.InitialOpponentRace)
            AdditionalAnalyticsData.timesRepeatedFirstOpponentRace++;
    }

    void NitroAction()
    {
        StartNitro();

        // Nitro always starts first. Then, reading the live step, the first opponent race
        // completes the NitroUsed event and lifts the freeze and shift block set by
        // TutorialNitroPromptShow.
        if (TutorialManager.Instance.Step == TutorialStep.InitialOpponentRace)
        {
            TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.NitroUsed);
            Time.timeScale = 1f;
            tutorialElements.nitro.SetActive(false);
            tutorialNitroShiftBlock = false;
        }
    }

    void PauseAction()
    {
        // The pause window opens only when the controller allows a pause.
        if (control.CanPause())
        {
            control.Pause();

            pauseWindow.SetActive(true);
        }
    }

    public void ResumeAction()
    {
        // Unpauses only if the window agrees to close.
        if (pauseWindow.TryClose())
            control.Unpause();
    }

    public void QuitAction()
    {
        control.QuitToMain();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // When the app comes back (pauseStatus false), the pause window opens if a pause is
        // allowed.
        if (!pauseStatus)
            PauseAction();
    }

    #endregion UIActions
}
