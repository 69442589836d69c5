using UnityEngine;

/// <summary>
/// The finish banner of the race HUD, shown when RaceControl announces that the race is about to end.
/// </summary>
public class FinishDisplay : MonoBehaviour
{
	public GameObject banner;

	void OnEnable()
	{
		RaceControl.WillEndEvent += Show;
	}

	void OnDisable()
	{
		RaceControl.WillEndEvent -= Show;
	}

	void Show()
	{
		banner.SetActive(true);
	}
}
