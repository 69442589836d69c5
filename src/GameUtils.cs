/// <summary>
/// Race helpers.
/// </summary>
public static class GameUtils
{
	/// <summary>
	/// The factor on a car's power that makes a car of one rating race like one of the target rating.
	/// Ratings follow power, so a 100 car raced as a 120 gets 1.2; a car without a rating keeps its power.
	/// </summary>
	public static float GetPowerMultiplier(int rating, int targetRating)
	{
		return rating > 0 ? (float)targetRating / rating : 1f;
	}
}
