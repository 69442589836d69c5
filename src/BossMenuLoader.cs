/*
 * Shows the result screen after a boss race. It finds the boss race that just ran, or, with no
 * current race, the current race of tier 1's boss group. It fills the race name, the win or lose
 * text, the tier picture and the boss progress indicator, then sizes the speech-bubble background
 * to the text. Awake runs Setup so the data is ready before Start fits the bubble, starts the win
 * or lose animation and picks the tier background. On a win the continue button stays hidden until
 * a delayed tween ends, and ContinueAction loads the Menu scene in both of its branches.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossMenuLoader : MonoBehaviour
{
    public SpriteRenderer background;
    public SpriteRenderer tierPic;
    public TMPStringLabel raceNameDisplay;
    public TMPStringLabel descriptionDisplay;
    public TierBossProgressIndicator tierBossProgress;
    public GameObject continueButton;

    public Transform textGroup;
    public Transform textBackground;
    public Transform textBackgroundTriangle;
    public GameObject textBubble;

    private Vector3 textBackgroundInitialScale;

    private BossRaceGroup currentRaceGroup;
    private BossRaceData currentRaceData;
    private BossCompletion bossCompletion;

    private bool hasPlayerWon;
    private bool hasBossChangeAnim;
    private bool bossChangeAnimPlayed;

    public AnimationCurve nextBossEase;

    public ImprovedAudioSource woosh1;
    public ImprovedAudioSource woosh2;
    public ImprovedAudioSource grat;

    private void Awake()
    {
        Global.Init();

        // Captured before any resizing, so every later bubble scaling multiplies this base instead
        // of compounding on an already scaled value.
        textBackgroundInitialScale = textBackground.localScale;

        Setup();
    }

    private void Start()
    {
        Global.LateInit();

        RefreshTextContinueBackground();

        Animate();

        // With no current race the tier falls back to 1, matching the fallback in Setup.
        int currentTier = Race.current == null ? 1 : Race.current.raceData.Tier;
        background.sprite = MenuSprites.Instance.GetTierLoaderSprite(currentTier);

        Application.targetFrameRate = 60;

        StringManager.RefreshCurrentFont();
    }

    private void Setup()
    {
        // Without a current race, tier 1's boss group is set to step 1 (the tier value) and its
        // current race is shown as a win.
        if (Race.current == null) {            
            int currentTier = 1;
            RaceManager.Instance.GetTierData(currentTier).bossRaceGroup.CurrentTotalStep = currentTier;
            currentRaceData = RaceManager.Instance.GetTierData(currentTier).bossRaceGroup.GetCurrentRace();

            hasPlayerWon = true;
        } else {
            // The as-cast gives null for non-boss race data, and the lines below dereference it,
            // so this screen requires a boss race.
            currentRaceData = Race.current.raceData as BossRaceData;
            hasPlayerWon = Race.current.HasPlayerWon();
        }

        raceNameDisplay.RefreshWithId(currentRaceData.NameId);

        descriptionDisplay.RefreshWithId(hasPlayerWon ? currentRaceData.winTextId : currentRaceData.loseTextId);

        currentRaceGroup = RaceManager.Instance.GetTierData(currentRaceData.Tier).bossRaceGroup;

        tierPic.sprite = MenuSprites.GetTierSprite(currentRaceData.Tier);

        bossCompletion = currentRaceGroup.GetCurrentBossCompletion();
        tierBossProgress.Setup(currentRaceGroup, bossCompletion, currentRaceData, hasPlayerWon);

        hasBossChangeAnim = bossCompletion.isLast || bossCompletion.currentStep == (bossCompletion.totalSteps - 1);
        hasBossChangeAnim = false;
    }

    private void Animate()
    {
        if (hasPlayerWon) {
            DisableContinue();            

            // Continue reappears about 1.5 s after start (1.2 s delay plus 0.3 s tween), while the
            // grat sound is scheduled at 1 s, slightly earlier.
            DOTween.To(AnimBossPicShine, 1f, 0f, 0.3f).SetDelay(1.2f)
                .OnComplete(EnableContinue);

            this.Invoke(PlayGrat, 1f);
        } else {
            EnableContinue();
        }
    }

    private void AnimateBossChange()
    {
        DisableContinue();
        bossChangeAnimPlayed = true;

        SceneManager.LoadScene("Menu");
    }

    private void AnimNewBossEntry()
    {
        this.Invoke(PlayWoosh1, 0.2f);
    }

    private void AnimBossPicShine(float progress)
    {
    }

    private void AnimBossPicColor(float progress)
    {
    }

    private void AnimNextBossAlpha(float progress)
    {
    }

    private void AnimNextBossPicShine(float progress)
    {
    }

    private void SwapTextToNew()
    {
        // Indexes races by CurrentTotalStep, so that step must be a valid index into races.
        BossRaceData newRaceData = currentRaceGroup.races[currentRaceGroup.CurrentTotalStep];

        descriptionDisplay.RefreshWithId(newRaceData.entryTextId);
        RefreshTextContinueBackground();
    }

    private void RefreshTextContinueBackground()
    {
        SetTextContinueBackground(descriptionDisplay.LineCount(true));
    }

    private void SetTextContinueBackground(int lines)
    {
        Vector3 scale = textBackgroundInitialScale;
        // Width grows linearly with line count: 4 lines give 4/8 + 0.3 = 0.8 times the initial x
        // scale, and 8 lines give 1.3 times.
        scale.x *= lines / 8f + 0.3f;

        textBackground.localScale = scale;

        // The triangle sits a quarter of the new x scale above the background's y, so it follows
        // the bubble as it widens; an x scale of 0.8 places it 0.2 higher.
        textBackgroundTriangle.SetLocalPositionY(textBackground.localPosition.y + scale.x / 4f);
    }

    private void PlayWoosh1()
    {
        woosh1.Play();
    }

    private void PlayWoosh2()
    {
        woosh2.Play();
    }

    private void PlayGrat()
    {
        grat.Play();
    }

    private void EnableContinue()
    {
        ToggleContinue(true);
    }

    private void DisableContinue()
    {
        ToggleContinue(false);
    }

    private void ToggleContinue(bool active)
    {
        continueButton.SetActive(active);
    }

    private void ContinueAction()
    {
        // The boss-change branch can run at most once, because AnimateBossChange sets
        // bossChangeAnimPlayed and a second press then takes the else branch.
        if (hasPlayerWon && hasBossChangeAnim && !bossChangeAnimPlayed) {
            AnimateBossChange();
        } else {
            SceneManager.LoadScene("Menu");
        }
    }

    private string GetTag()
    {
        return "[BossMenuLoader] ";
    }
}
