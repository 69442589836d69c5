/*
 * Pre-race window for choosing which unlocked stage of each upgrade the current car uses. Init
 * builds, once, a grid of seven upgrade columns by six levels, and each item calls ItemClicked,
 * which sets the used stage and refreshes. Refresh dims locked levels, moves each column's dot to
 * the used stage, and shows the car's stats, its rating and a difficulty estimate against the
 * target time. Show records the car's upgrades and suppresses automatic fitting; Hide restores the
 * recorded upgrades and turns fitting back on. SetReqRating and SetTargetTime should be called
 * before Show so the display matches the race.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class QuickUpgradesWindow : Window, IEscapeBackable
{
    private const string ItemPrefabPath = "Prefabs/QuickUpgradesWindowItem";
    public StatDisplayGroup statGroup;
    public float itemHeight = 70;

    /// <summary>
    /// Index i here pairs with slots[i] and dots[i], so both arrays need at least seven entries.
    /// </summary>
    UpgradeType[] upgradeOrder = new UpgradeType[]
    {
        UpgradeType.Tires ,
        UpgradeType.Nitro,
        UpgradeType.Intake,
        UpgradeType.Engine,
        UpgradeType.Gearbox,
        UpgradeType.Turbo,
        UpgradeType.Body
    };

    public Transform[] slots;
    public Transform[] dots;

    public Dictionary<UpgradeType, QuickUpgradesWindowItem[]> items = new Dictionary<UpgradeType, QuickUpgradesWindowItem[]>();

    public TextMesh requirementDisplay;
    public StringLabel difficultyDisplay;
    public SpriteRenderer difficultyPic;

    int reqRating;

    PlayerCar currentCar;

    public RaceButton raceButton;

    bool initialized;

    public void Init()
    {
        // Show calls Init every time; this guard stops the items being spawned again and the
        // dictionary keys being added twice, which would throw.
        if (!initialized)
        {
            Transform statParent = transform;

            for (int i = 0; i < upgradeOrder.Length; i++)
            {
                items.Add(upgradeOrder[i], new QuickUpgradesWindowItem[6]);

                for (int j = 0; j < 6; j++)
                {
                    Vector3 targetPos = slots[i].position;
                    // Levels stack downward from their slot: with itemHeight 70, level 3 sits 210
                    // units below the slot.
                    targetPos.y -= itemHeight * j;
                    targetPos.z += 1;

                    QuickUpgradesWindowItem item = CreationHelper.SpawnLocal<QuickUpgradesWindowItem>(ItemPrefabPath, statParent, Vector3.zero);
                    item.transform.position = targetPos;
                    item.Setup(this, upgradeOrder[i], j);

                    items[upgradeOrder[i]][j] = item;
                }
            }
            initialized = true;
        }
    }

    public void SetReqRating(int rating)
    {
        requirementDisplay.text = rating.ToString();
        reqRating = rating;
    }

    int tier, targetTime;

    public void SetTargetTime(int targetTime, int tier)
    {
        this.targetTime = targetTime;
        this.tier = tier;
    }

    public void Refresh()
    {
        currentCar = CarManager.Instance.CurrentPlayerCar;

        for (int i = 0; i < upgradeOrder.Length; i++)
        {
            CarUpgradeStatus status = currentCar.upgradeStatuses[upgradeOrder[i]];
            int stage = status.UsedLevel;
            int maxStage = status.UnlockedLevel;

            for (int j = 0; j < 6; j++)
            {
                // Levels up to and including the unlocked one are clickable: UnlockedLevel 2
                // enables levels 0, 1 and 2.
                GetItem(upgradeOrder[i], j).SetClickable(maxStage >= j);
            }

            // The dot sits on the used stage's item, so UsedLevel must be in the range 0 to 5.
            dots[i].SetPositionY(GetItem(upgradeOrder[i], stage).transform.position.y);
        }

        CarParams p = currentCar.GetParams();
        statGroup.SetBoundsForTier(tier);
        statGroup.Set(p.Stats);
        int rating = p.Rating;
        statGroup.SetRating(rating);

        RaceDifficulty difficulty = RaceManager.Instance.CalcRelativeDifficultyByTime(tier, targetTime, p.GetSimTime(false, false));
        difficultyPic.sprite = MenuSprites.Instance.GetDifficultySprite(difficulty);
        difficultyDisplay.RefreshWithId(GetDifficultyId(difficulty));
        // The race button is enabled only while the car's rating is not above the required rating.
        raceButton.SetEnabled(reqRating >= rating);
    }

    QuickUpgradesWindowItem GetItem(UpgradeType type, int level)
    {
        return items[type][level];
    }

    public void ItemClicked(UpgradeType type, int level)
    {
        currentCar.SetUsedUpgradeStage(type, level);
        Refresh();
    }

    public override void Show()
    {
        base.Show();
        Init();
        Refresh();
        EscapeButtonHandler.Register(this);

        // The snapshot taken here is restored in Hide, so stage choices made in this window are
        // undone when it is hidden.
        CarManager.Instance.suppressAutomaticFitting = true;
        CarManager.Instance.RecordPreRaceUpgrades();
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);

        CarManager.Instance.suppressAutomaticFitting = false;
        CarManager.Instance.RestorePreRaceUpgrades();
    }

    string GetDifficultyId(RaceDifficulty raceDifficulty)
    {
        switch (raceDifficulty)
        {
            case RaceDifficulty.Easy:
                return "difficulty_easy";
            case RaceDifficulty.Challenging:
                return "difficulty_medium";
            case RaceDifficulty.Difficult:
                return "difficulty_hard";
            case RaceDifficulty.Impossible:
                return "difficulty_impossible";
            // Any other difficulty falls back to the easy label.
            default:
                return "difficulty_easy";
        }
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    void RaceAction()
    {
        MenuControl.instance.GoRace();
    }
}
