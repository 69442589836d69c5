using UnityEngine;

/// <summary>
/// A car's power as a bar, scaled along x to full width at the strongest fully upgraded car of a
/// tier, and its rating.
/// </summary>
public class StatDisplayGroup : MonoBehaviour
{
	public Transform powerBar;
	public TextMesh ratingDisplay;

	float maxPower = 1;

	public void SetBoundsForTier(int tier)
	{
		UpgradeLevels full = new UpgradeLevels();
		foreach (UpgradeType type in PlayerCar.UpgradeTypes)
			full[type] = UpgradeData.MaxLevel;

		maxPower = 1;
		foreach (CarData car in GameData.instance.cars) {
			if (car.tier == tier)
				maxPower = Mathf.Max(maxPower, GameData.instance.upgrades.GetPower(car, full));
		}
	}

	public void Set(StatGroup stats)
	{
		powerBar.localScale = new Vector3(Mathf.Clamp01(stats.Power / maxPower), 1, 1);
	}

	public void SetRating(int rating)
	{
		ratingDisplay.text = rating.ToString();
	}
}
