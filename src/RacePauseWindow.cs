using UnityEngine;

/// <summary>
/// The pause window, opened by RaceUI as it pauses the race; the race resumes once it closes. A daily
/// race is run once, so its window has no restart button.
/// </summary>
public class RacePauseWindow : Window
{
	public GameObject restartButton;

	public void SetForDaily()
	{
		restartButton.SetActive(false);
	}

	/// <summary>
	/// Closes the window; false when it is not open, so there is nothing to resume from.
	/// </summary>
	public bool TryClose()
	{
		if (!IsActive())
		{
			return false;
		}
		Hide();
		return true;
	}
}
