/*
 * Pre-race loading screen for boss races. On top of the base loader's tier background, Setup fills
 * the boss group's map name, the race's entry text, the big boss picture and name, the tier
 * picture and the boss progress indicator, then fits the speech bubble to the text. The race
 * button stays hidden until GameLoaded, which also turns off the loading spinner.
 */
using UnityEngine;

public class BossRaceLoader : RaceLoader
{
    public SpriteRenderer bossPic;
    public SpriteRenderer bossNamePic;
    public SpriteRenderer tierPic;
    public TMPStringLabel raceNameDisplay;
    public TMPStringLabel descriptionDisplay;
    public RaceInfoDisplayGroup infoDisplayGroup;
    public GameObject raceButton;
    public TierBossProgressIndicator tierProgress;
    public CheckboxGroup checkboxes;

    public Transform textBackground;
    private Vector3 textBackgroundInitialScale;
    public Transform textBackgroundTriangle;

    public GameObject loadingSpinner;

    private void Awake()
    {
        textBackgroundInitialScale = textBackground.localScale;
    }

    public override void Setup()
    {
        base.Setup();

        // Read before the resize below, so the bubble is scaled from the size it has at this
        // point.
        textBackgroundInitialScale = textBackground.localScale;

        // Requires the current race to be a boss race; the cast gives null otherwise and the lines
        // below dereference it.
        BossRaceData bossRaceData = Race.current.raceData as BossRaceData;

        raceNameDisplay.RefreshWithId(RaceManager.Instance.GetTierData(Race.current.raceData.Tier).bossRaceGroup.MapNameId);

        descriptionDisplay.RefreshWithId(bossRaceData.entryTextId);
        RefreshTextContinueBackground();

        BossRaceGroup currentTierGroup = RaceManager.Instance.GetTierData(bossRaceData.Tier).bossRaceGroup;
        BossCompletion bossCompletion = currentTierGroup.GetCurrentBossCompletion();

        bossPic.sprite = MenuSprites.GetBigCharacterSprite(currentTierGroup.MapPicId);
        bossNamePic.sprite = MenuSprites.GetCharacterNameSprite(currentTierGroup.MapPicId);

        tierPic.sprite = MenuSprites.GetTierSprite(bossRaceData.Tier);

        raceButton.SetActive(false);

        tierProgress.Setup(currentTierGroup, bossCompletion, bossRaceData);
    }

    private void RefreshTextContinueBackground()
    {
        SetTextContinueBackground(descriptionDisplay.LineCount(true));
    }

    private void SetTextContinueBackground(int lines)
    {
        Vector3 scale = textBackgroundInitialScale;
        // Divides by 6 where the result screen divides by 8, so each line widens this bubble more:
        // 3 lines give 3/6 + 0.3 = 0.8 times the base x scale.
        scale.x *= lines / 6f + 0.3f;

        textBackground.localScale = scale;

        textBackgroundTriangle.SetLocalPositionY(textBackground.localPosition.y + scale.x / 4f);
    }

    public override void GameLoaded()
    {
        base.GameLoaded();

        loadingSpinner.SetActive(false);
        raceButton.SetActive(true);
    }
}
