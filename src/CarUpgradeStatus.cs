using System;

/// <summary>
/// A car's state in one upgrade type: the highest level delivered, the level fitted (0 up to that
/// one) and, while the next level is on its way, the end of its delivery. Saved as
/// "unlocked.used.deliveryEndTicks".
/// </summary>
public class CarUpgradeStatus
{
	public int UnlockedLevel { get; set; }
	public int UsedLevel { get; set; }
	public DateTime? deliveryEnd;

	public CarUpgradeStatus()
	{
	}

	public CarUpgradeStatus(string savedString)
	{
		string[] parts = savedString.Split('.');
		UnlockedLevel = int.Parse(parts[0]);
		UsedLevel = int.Parse(parts[1]);
		deliveryEnd = CarManager.ParseDate(parts[2]);
	}

	public string ToSaveString()
	{
		return UnlockedLevel + "." + UsedLevel + "." + CarManager.DateToString(deliveryEnd);
	}
}
