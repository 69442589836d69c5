using MIVEFEN.Ads;

/// <summary>
/// The game's ads: its placements, no interstitials for a premium player, and the fuel refill that a
/// watched rewarded video pays.
/// </summary>
public class AdManager : AdManagerBase<AdManager>
{
	// Google's sample ad unit ids, which serve test ads.
	const string AppId = "ca-app-pub-3940256099942544~3347511713";
	const string EntryInterstitialId = "ca-app-pub-3940256099942544/1033173712";
	const string IngameInterstitialId = "ca-app-pub-3940256099942544/8691691433";
	const string RewardedVideoId = "ca-app-pub-3940256099942544/5224354917";
	const string NativeAdId = "/21775744923/example/native";

	public void Init()
	{
		RewardedVideoClosedEvent += RewardedVideoFinished;
		Init(AppId, EntryInterstitialId, IngameInterstitialId, RewardedVideoId, NativeAdId);
	}

	public override bool AdsEnabled
	{
		get { return !PlayerData.IsPremium(); }
	}

	public static bool IsConnected()
	{
		return Device.IsConnected();
	}

	public static bool IsEntryInterstitialReady()
	{
		return Instance.AdsEnabled && Instance.IsEntryInterstitialCached();
	}

	public static void ShowEntryInterstitial()
	{
		Instance.TryShowEntryInterstitial();
	}

	public static bool IsRewardedVideoReady()
	{
		return Instance.IsRewardedVideoCached();
	}

	public static void ShowRewardedVideo()
	{
		Instance.TryShowRewardedVideo();
	}

	/// <summary>
	/// Shows the in-game interstitial after a race; true when one is shown, and InterstitialClosedEvent
	/// then follows.
	/// </summary>
	public bool CameBackFromGame()
	{
		return AdsEnabled && TryShowGameInterstitial();
	}

	void RewardedVideoFinished(bool rewardEarned)
	{
		if (rewardEarned)
		{
			PlayerData.RefillFuel();
		}
	}
}
