/*
 * Plays the post-race win or loss animation, then steers the scene change back to the menu. The
 * race controller creates it hidden; it survives scene loads and, when the animation completes,
 * loads IntersceneLoader. When that scene arrives, it frees unused assets and starts loading Menu
 * or AfterBossLoader asynchronously, with a ten-second watchdog in Update as a fallback. On
 * reaching the menu it destroys itself. For a forfeited race it first waits for an interstitial ad
 * to close, when AdManager reports coming back from a game.
 */
using DG.Tweening;
using System;
using MIVEFEN.Ads;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RaceFinishedOverlay : MonoBehaviour {
    #region Public fields
    public Transform car;
	public Transform carFromPoint;
	public Transform carToPoint;

	public Transform spinGroup;
	public GameObject winGroup;
	public GameObject loseGroup;
	public GameObject loader;

	public bool win = false;
	private Action onComplete;
    #endregion

    #region Load logic
    /// <summary>
    /// Set by PlayForQuit, so a forfeited boss race loads Menu instead of AfterBossLoader.
    /// </summary>
    private bool hasQuit = false;
    private float timeOnInterscene = 0.0f;
    private float timeNotOnInterscene = 0.0f;
    private string lastScene;
    /// <summary>
    /// Set as soon as any async menu load starts, so the watchdog in Update does not start a second
    /// one.
    /// </summary>
    private bool menuLoadStarted = false;
    #endregion
    #region Result Images
    public SpriteRenderer resultPic;
    public Sprite loseSprite;
    public Sprite winSprite;
    public Sprite loseDailySprite;
    public Sprite winDailySprite;
    public float dailyScale;
    public float dailyRotation;
    public bool isDaily;
    #endregion
    #region Static
    public static RaceFinishedOverlay Create(bool isDaily)
    {
        RaceFinishedOverlay overlay = CreationHelper.Spawn<RaceFinishedOverlay>("Prefabs/RaceFinishedOverlay");
        if (isDaily)
        {
            overlay.SetForDaily();
        }
        return overlay;
    }
    #endregion
    #region MonoBehaviour
    void Start() {
		// Keeps the overlay, its scene subscription and its pending Invoke calls alive through the
		// IntersceneLoader and menu loads.
		DontDestroyOnLoad(gameObject);
	}
    #endregion
    #region Animation

    public void PlayForWin(Action onComplete, float delay) {
		// Completed runs Load, which moves on to IntersceneLoader.
		this.onComplete = Load;
		win = true;
        resultPic.sprite = isDaily ? winDailySprite : winSprite; 
        // Kept hidden until ShowResult reveals it partway through Play.
        resultPic.gameObject.SetActive(false);
		SetActive(false);
		this.Invoke(Play, delay);
	}

	public void PlayForLoss(Action onComplete, float delay) {
		this.onComplete = Load;
		win = false;
        resultPic.sprite = isDaily ? loseDailySprite : loseSprite;
        resultPic.gameObject.SetActive(false);
		SetActive(false);
		this.Invoke(Play, delay);
	}

    /// <summary>
    /// Forfeiting the race counts as a loss: this plays the lose
    /// animation and sets the has quit flag.
    /// </summary>
    public void PlayForQuit(Action onComplete, float delay) {
		hasQuit = true;
		PlayForLoss(onComplete, delay);
	}

    void SetForDaily()
    {
        isDaily = true;
        var imgContainer = resultPic.transform;
        // Multiplies the existing scale, so it must run only once per overlay; Create calls it
        // right after spawning.
        imgContainer.localScale *= dailyScale;
        imgContainer.SetLocalEulerZ(dailyRotation);
    }

	public void Show() {
		SetActive(true);
	}

	public void Play() {
		SetActive(true);
        resultPic.gameObject.SetActive(false);
		car.localPosition = carFromPoint.localPosition;

        GameObject sound = null;
        if (win)
        {
            sound = CreationHelper.Spawn<AudioListener>("Prefabs/RaceFinishedWinSound").gameObject;
        }
        else
        {
            sound = CreationHelper.Spawn<AudioListener>("Prefabs/RaceFinishedSound").gameObject;
        }
        // Lets the sound outlive the scene change that starts when Completed runs.
        DontDestroyOnLoad(sound);

        Sequence sequence = DOTween.Sequence();
		sequence.Append(
			car.DOLocalMove(carToPoint.localPosition, 0.5f)
				.SetEase(Ease.Linear).SetDelay(0.1f)
		);
		sequence.Join(
			spinGroup.DOLocalRotate(new Vector3(0f, 0f, -4f), 0.5f).SetEase(Ease.OutSine)
		);
		sequence.Join(
			spinGroup.DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.OutSine)
		);
		// Runs on unscaled time, so the animation plays even while Time.timeScale is reduced, as
		// the end camera does.
		sequence.SetUpdate(true);
		sequence.Play();

        // Caps the frame rate at 30 while the overlay plays; Completed restores it to 60.
        Application.targetFrameRate = 30;

        this.Invoke(ShowResult, 0.25f);
		this.Invoke(Completed, 0.6f);
        AmbientAudio.Instance.Reset();
    }

    /// <summary>
    /// trying to get the right image to match the
    /// large animation's follow through.
    /// </summary>
    private void ShowResult() {
        resultPic.gameObject.SetActive(true);
    }

	private void Completed() {
        Application.targetFrameRate = 60;
		// Restores normal speed before loading, in case the end camera left time slowed.
		Time.timeScale = 1f;
		if(onComplete != null) {
			onComplete();
		}
	}
    #endregion

    private void Load() {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        SceneManager.LoadScene("IntersceneLoader");
    }
    #region Scene loading timeout logic
    void OnEnable()
    {
        //Tell our 'OnLevelFinishedLoading' function to start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        //Tell our 'OnLevelFinishedLoading' function to stop listening for a scene change as soon as this script is disabled. Remember to always have an unsubscription for every delegate you subscribe to!
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    //This function will be called every time a scene is loaded.
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "IntersceneLoader")
        {
            ClearUnused();
        }
        else if(scene.name == "Menu" || scene.name == "AfterBossLoader")
        {
            // Only a forfeited race waits for an ad. The handler is attached first, then removed
            // and the overlay destroyed at once if CameBackFromGame reports false.
            if (Race.current.forfeited)
            {
                AdManager.Instance.InterstitialClosedEvent += InterstitialAdClosed;
                if (!AdManager.Instance.CameBackFromGame())
                {
                    AdManager.Instance.InterstitialClosedEvent -= InterstitialAdClosed;
                    GoNext();
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    void InterstitialAdClosed()
    {
        AdManager.Instance.InterstitialClosedEvent -= InterstitialAdClosed;
        GoNext();
    }

    void GoNext()
    {
        // Removing a handler that is no longer attached leaves the event unchanged, so both the
        // ad-closed path and the direct path can call this.
        AdManager.Instance.InterstitialClosedEvent -= InterstitialAdClosed;
        Destroy(gameObject);
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().name == "IntersceneLoader")
        {
            timeOnInterscene += Time.deltaTime;
            // Watchdog: after ten seconds on IntersceneLoader with no load started, pending Invoke
            // calls are cancelled and the menu load begins.
            if (timeOnInterscene > 10.0f && !menuLoadStarted)
            {
                CancelInvoke();
                ContinueLoading();
            }
            timeNotOnInterscene = 0.0f;
        }
        else
        {
            if (SceneManager.GetActiveScene().name != lastScene)
            {
                lastScene = SceneManager.GetActiveScene().name;
                timeNotOnInterscene = 0.0f;
            }
            timeNotOnInterscene += Time.deltaTime;
        }
    }

    void ClearUnused()
    {
        Resources.UnloadUnusedAssets();
        // Runs a full garbage collection while the interscene scene is active, before the menu
        // starts loading.
        System.GC.Collect();
        //Main menu tends to load slower, especially if it's
        //loading after the map. We'll start this during the
        //interscene screen, because maybe it will load
        //in memory while we've cleared things out.
        ContinueLoading();
    }

    void ContinueLoading()
    {
        menuLoadStarted = true;
        // A boss race goes to AfterBossLoader unless it was quit.
        if(Race.current.RaceVariant == RaceVariant.Boss && !hasQuit)
        {
            SceneManager.LoadSceneAsync("AfterBossLoader");

        }
        else
        {
            SceneManager.LoadSceneAsync("Menu");
        }
        
    }
    #endregion

    void OnDestroy() {
	}
	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}

	string GetTag() {
		return "[RaceFinishedOverlay] ";
	}
}
