/*
 * Loading screen for non-boss races. Setup fills the race name, description and info group from
 * the current race and shows a random hint, and GameLoaded hides the screen at once.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

public class NormalRaceLoader : RaceLoader
{
    public SpritableTextMeshPro raceNameDisplayNew;
    public SpritableTextMeshPro descriptionDisplayNew;
    public RaceInfoDisplayGroup infoDisplayGroup;
    public StringLabel tipDisplay;

    private const int HintCount = 37;

    /// <summary>
    /// Hint numbers that may be shown; 14 and 16 are left out, so picks come from this list rather
    /// than from the full range 1 to HintCount.
    /// </summary>
    private readonly int[] enabledHints = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 
		11, 12, 13, 15, 17, 18, 19, 
		20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 
		30, 31, 32, 33, 34, 35, 36, 37 };
    public override void Setup()
    {
        base.Setup();

        RaceData raceData = Race.current.raceData;
        
        raceNameDisplayNew.SetText(StringManager.Get(raceData.NameId));
        descriptionDisplayNew.SetText(StringManager.Get(raceData.DescriptionId));
        infoDisplayGroup.SetInfo(raceData, Race.current.isPlayerBoosted);

        // Builds a key such as hint_12 from a randomly picked listed number.
        tipDisplay.RefreshWithId("hint_" + enabledHints.GetRandom());
    }

    public override void GameLoaded()
    {
        Hide();
    }

}
