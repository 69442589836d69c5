using UnityEngine;

/// <summary>
/// Flashes the race HUD's overlay for time seconds each time its object is enabled, as the end camera
/// that RaceCamera spawns cuts in.
/// </summary>
public class FlashOnEnable : MonoBehaviour
{
	public float time;

	void OnEnable()
	{
		RaceUI ui = FindObjectOfType<RaceUI>();
		if (ui)
		{
			ui.Flash(time);
		}
	}
}
