/*
 * Loading screen that carries a race into its level. LoadMap spawns the boss or normal loader
 * prefab at local y 2000. Its Start runs Setup, keeps the object across scene loads and, one frame
 * later, loads the interscene. When the interscene finishes loading, sprites and unused assets are
 * released and the level for the map tier is loaded asynchronously. Update starts that load itself
 * if 10 seconds pass on the interscene without it. GameLoaded marks the loader as loaded, and Hide
 * destroys it, stops its looping tween and raises LoaderHidden.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using ThreadPriority = UnityEngine.ThreadPriority;

public class RaceLoader : MonoBehaviour
{
    private string intersceneName = "IntersceneLoader";

    private const string NormalPrefabPath = "Prefabs/RaceLoaders/RaceLoader";
    private const string BossPrefabPath = "Prefabs/RaceLoaders/BossRaceLoader";

    public static RaceLoader instance;
    public SpriteRenderer background;

    public bool isLoaded;

    private float timeOnInterscene;
    private float timeNotOnInterscene;
    private string lastScene;

    /// <summary>
    /// Set by ContinueLoad so the Update timeout does not start another level load.
    /// </summary>
    private bool startedLoading;

	private Sequence seq;

    private DebugLoaderWatchdog watchdog;

    public static event Action LoaderHidden;

    public static void LoadMap(float delay)
    {
        // Waits delay seconds with a DOTween sequence, then spawns the loader.
        DOTween.Sequence().AppendInterval(delay).OnComplete(LoadMap);
    }

    public static void LoadMap()
    {
        if (Race.current.RaceVariant == RaceVariant.Boss) {
            instance = CreationHelper.Spawn<BossRaceLoader>(BossPrefabPath, Vector3.zero);
        } else {
            instance = CreationHelper.Spawn<RaceLoader>(NormalPrefabPath, Vector3.zero);
        }

        instance.transform.SetLocalPositionY(2000);
    }

    public virtual void Setup()
    {
        Race currentRace = Race.current;
        // When mapTierOverride is set, it replaces the race tier for the background art, and in
        // ContinueLoad for the level choice.
        int currentTier = currentRace.raceData.mapTierOverride != null ? currentRace.raceData.mapTierOverride.Value : currentRace.raceData.Tier;  
        background.sprite = MenuSprites.Instance.GetTierLoaderSprite(currentTier);      
    }

    private void Start()
    {        
        watchdog = CreationHelper.SpawnScriptInstance<DebugLoaderWatchdog>(null);
        watchdog.name = "WD" + Time.time;

        Setup();

        // Kept alive across the interscene and level loads so it can keep receiving sceneLoaded;
        // only Hide destroys it.
        DontDestroyOnLoad(gameObject);

        // Low background loading priority favours frame rate over loading speed during the async
        // loads.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        StartCoroutine(LoadCoro());

		// An endless 3-second loop with an empty step callback that runs on unscaled time; Hide
		// kills it.
		seq = DOTween.Sequence().AppendInterval(3f)
            .OnStepComplete(() => { })
            .SetLoops(-1)
            .SetUpdate(true);
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name == intersceneName) {
            timeOnInterscene += Time.deltaTime;

            // Fallback when the sceneLoaded handler has not started the level load within 10
            // seconds on the interscene.
            if (timeOnInterscene > 10f && !startedLoading) {
                ContinueLoad();
            }

            timeNotOnInterscene = 0f;
        } else {
            // timeNotOnInterscene restarts at 0 each time the active scene changes.
            if (SceneManager.GetActiveScene().name != lastScene) {
                lastScene = SceneManager.GetActiveScene().name;

                timeNotOnInterscene = 0;
            }

            timeNotOnInterscene += Time.deltaTime;
        }
    }

    private void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a disabled or destroyed loader stops
        // handling scene loads.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == intersceneName) {
            MenuSprites.CleanUp();

            // Assets are released while the interscene is active, before the race level starts
            // loading.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            ContinueLoad();
        }
    }

    private IEnumerator LoadCoro()
    {
        // Waits one frame so Setup and the rest of Start finish before the scene switch.
        yield return null;
        UnityEngine.SceneManagement.SceneManager.LoadScene(intersceneName);
    }

    private void ContinueLoadAfterDelay()
    { 
        ContinueLoad();
    }

    private void ContinueLoad()
    {
        startedLoading = true;

        Race currentRace = Race.current;
        int currentTier = currentRace.raceData.mapTierOverride != null ? currentRace.raceData.mapTierOverride.Value : currentRace.raceData.Tier;
        string currentLevel = "level_01";

        // Odd tiers load level_01 and even tiers level_02, and tiers outside 1 to 6 keep the
        // level_01 default; tier 4, for example, loads level_02.
        switch (currentTier) {
            case 1:
                currentLevel = "level_01";
                break;
            case 2:
                currentLevel = "level_02";
                break;
            case 3:
                currentLevel = "level_01";
                break;
            case 4:
                currentLevel = "level_02";
                break;
            case 5:
                currentLevel = "level_01";
                break;
            case 6:
                currentLevel = "level_02";
                break;
        }

        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(currentLevel);
    }

    public virtual void GameLoaded()
    {
        isLoaded = true;
    }

    public virtual void GameLoadedAfterDelay(float delay)
    {
        MonoBehExtensions.Reinvoke(this, GameLoaded, delay);
    }

    public virtual void Hide()
    {
        // Destroy takes effect at the end of the frame, so the sequence is still killed and the
        // event still raised after this call.
        Destroy(gameObject);
        seq.Kill();

        if (LoaderHidden != null)
            LoaderHidden();
    }

    private void OnDestroy()
    {
        // Removes the watchdog spawned in Start when the loader is destroyed.
        if (watchdog) watchdog.Kill();
    }

    private void HideAction()
    {
        Hide();
    }

    private string GetTag()
    {
        return "[RaceLoader] ";
    }
}
