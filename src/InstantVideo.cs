using UnityEngine;

/// <summary>
/// The menu's rewarded-video offer. Its button shows while promos are allowed (from the end of
/// loading on) and a video is ready, checked every second and on Refresh.
/// </summary>
public class InstantVideo : MonoBehaviour
{
	public static InstantVideo instance;

	private static bool promoAllowed;

	public GameObject button;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		InvokeRepeating("Refresh", 0.0f, 1.0f);
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	public static void CanShowPromo(bool value)
	{
		promoAllowed = value;
		if(instance != null)
		{
			instance.Refresh();
		}
	}

	public void Refresh()
	{
		button.SetActive(promoAllowed && AdManager.IsRewardedVideoReady());
	}

	void WatchAction()
	{
		AdManager.ShowRewardedVideo();
		Refresh();
	}
}
