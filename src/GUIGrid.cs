using UnityEngine;

/// <summary>
/// Debug overlay laid out in a grid of cells; here the console stands in for the screen, so a box
/// is written as a log line with its cell.
/// </summary>
public static class GUIGrid
{
	public static void Box(int column, int startRow, string name)
	{
		Debug.Log(string.Format("[GUIGrid {0},{1}] {2}", column, startRow, name));
	}
}
