using System.Collections.Generic;
using System.Text;

public static class Helper
{
	/// <summary>
	/// Wraps value into min..max (both included), e.g. -1 in 0..9 gives 9 and 10 gives 0.
	/// </summary>
	public static int ClampRepeat(int value, int min, int max)
	{
		int range = max - min + 1;
		return ((value - min) % range + range) % range + min;
	}

	/// <summary>
	/// Unclamped linear interpolation: t outside 0..1 extrapolates.
	/// </summary>
	public static float ULerp(float a, float b, float t)
	{
		return a + (b - a) * t;
	}

	/// <summary>
	/// Where bound lies between from (0) and to (1), unclamped.
	/// </summary>
	public static float ProgressWithinBounds(float bound, float from, float to)
	{
		return (bound - from) / (to - from);
	}

	public static int[] ParseStringToIntArray(string s, char separator)
	{
		string[] parts = s.Split(separator);
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			values[i] = int.Parse(parts[i]);
		return values;
	}

	/// <summary>
	/// Writes keys and values in turn, separated by saveSeparator, which they must not contain.
	/// </summary>
	public static string DictionaryToString(Dictionary<string, string> dictionary, char saveSeparator)
	{
		StringBuilder builder = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in dictionary)
		{
			if (builder.Length > 0)
				builder.Append(saveSeparator);
			builder.Append(pair.Key).Append(saveSeparator).Append(pair.Value);
		}
		return builder.ToString();
	}

	/// <summary>
	/// Reads what DictionaryToString writes.
	/// </summary>
	public static Dictionary<string, string> ParseStringToDictionary(string savedString, char saveSeparator)
	{
		string[] parts = savedString.Split(saveSeparator);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		for (int i = 0; i + 1 < parts.Length; i += 2)
			dictionary[parts[i]] = parts[i + 1];
		return dictionary;
	}
}
