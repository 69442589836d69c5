using UnityEngine;

/// <summary>
/// The time left on the current starter pack, refreshed every second while shown.
/// </summary>
public class StarterPackCountdownDisplay : MonoBehaviour
{
	public TextMesh timeDisplay;

	void OnEnable()
	{
		this.ReinvokeRepeating(RefreshTime, 1f, 1f);
	}

	void OnDisable()
	{
		this.CancelInvoke(RefreshTime);
	}

	public void RefreshTime()
	{
		timeDisplay.text = FormatHelper.FormatSeconds(Mathf.Max(0, PromotionManager.Instance.SecondsUntilCurrentPackEnd));
	}
}
