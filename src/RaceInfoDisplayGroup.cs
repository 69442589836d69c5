using UnityEngine;

/// <summary>
/// A race's facts on the loaders and boss boxes: how hard it is for the current race's car (with the
/// mechanic's boost when it is on), what it costs in fuel and what a win pays in cash.
/// </summary>
public class RaceInfoDisplayGroup : MonoBehaviour
{
	public SpriteRenderer difficultyPic;
	public TextMesh fuelDisplay;
	public TextMesh rewardDisplay;

	public void SetInfo(RaceData raceData, bool isPlayerBoosted)
	{
		int simTime = Race.current.playerCarParams.GetSimTime(false, isPlayerBoosted);
		RaceDifficulty difficulty = RaceManager.Instance.CalcRelativeDifficultyByTime(raceData.Tier, raceData.targetTime, simTime);
		difficultyPic.sprite = MenuSprites.Instance.GetDifficultySprite(difficulty);
		fuelDisplay.text = raceData.fuelCost.ToString();
		rewardDisplay.text = raceData.winReward.Cash.ToString("n0", FormatHelper.numberFormatter);
	}
}
