using System.Globalization;

public static class FormatHelper
{
	/// <summary>
	/// Groups thousands with commas, e.g. 12345 with "n0" gives "12,345".
	/// </summary>
	public static readonly NumberFormatInfo numberFormatter = new NumberFormatInfo { NumberGroupSeparator = ",", NumberDecimalSeparator = "." };

	/// <summary>
	/// "m:ss", or "h:mm:ss" from an hour on.
	/// </summary>
	public static string FormatSeconds(int seconds)
	{
		int hours = seconds / 3600;
		int minutes = seconds / 60 % 60;
		return hours > 0
			? string.Format("{0}:{1:00}:{2:00}", hours, minutes, seconds % 60)
			: string.Format("{0}:{1:00}", minutes, seconds % 60);
	}

	/// <summary>
	/// A race time in seconds with milliseconds, e.g. 12345 gives "12.345" ("12.345s" with the unit).
	/// </summary>
	public static string FormatTimeMillis(this int timeMillis, bool withUnit)
	{
		string text = string.Format("{0}.{1:000}", timeMillis / 1000, timeMillis % 1000);
		return withUnit ? text + "s" : text;
	}

	/// <summary>
	/// 1st, 2nd, 3rd, 4th, ..., 11th to 13th, 21st, ...
	/// </summary>
	public static string IntToOrdinal(int number)
	{
		int lastTwo = number % 100;
		if (lastTwo >= 11 && lastTwo <= 13)
			return number + "th";

		switch (number % 10) {
		case 1: return number + "st";
		case 2: return number + "nd";
		case 3: return number + "rd";
		default: return number + "th";
		}
	}
}
