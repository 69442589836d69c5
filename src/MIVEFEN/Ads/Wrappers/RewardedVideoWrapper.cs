using System;
using GoogleMobileAds.Api;
using MIVEFEN.Networking;

namespace MIVEFEN.Ads.Wrappers
{
	/// <summary>
	/// The rewarded video placement over the plug-in's single rewarded video object. Its callbacks are queued
	/// for the ad manager; the close reports whether the reward was earned during that showing.
	/// </summary>
	public class RewardedVideoWrapper
	{
		private RewardBasedVideoAd ad;
		private IBlockingQueue<Action> queue;
		private string id;
		private bool loading;
		private bool rewarded;

		public event Action<string, bool> AdClosedEvent;
		public event Action<string, string> AdLoadFailEvent;
		public event Action<string> AdLoadSuccessEvent;
		public event Action<bool> AdRewardEvent;
		public event Action<string> AdWillPlayEvent;

		public void Create(string id, IBlockingQueue<Action> pendingActionQueue)
		{
			this.id = id;
			queue = pendingActionQueue;
			ad = RewardBasedVideoAd.Instance;
			ad.OnAdLoaded += (s, e) => queue.Enqueue(() => { loading = false; AdLoadSuccessEvent?.Invoke(id); });
			ad.OnAdFailedToLoad += (s, e) => queue.Enqueue(() => { loading = false; AdLoadFailEvent?.Invoke(id, e.Message); });
			ad.OnAdOpening += (s, e) => queue.Enqueue(() => { rewarded = false; AdWillPlayEvent?.Invoke(id); });
			ad.OnAdRewarded += (s, e) => queue.Enqueue(() => { rewarded = true; AdRewardEvent?.Invoke(true); });
			ad.OnAdClosed += (s, e) => queue.Enqueue(() => AdClosedEvent?.Invoke(id, rewarded));
		}

		public bool IsLoaded()
		{
			return ad != null && ad.IsLoaded();
		}

		public void Load()
		{
			if (ad != null && !loading && !ad.IsLoaded())
			{
				loading = true;
				ad.LoadAd(new AdRequest.Builder().Build(), id);
			}
		}

		public bool TryShow()
		{
			if (!IsLoaded())
			{
				return false;
			}
			ad.Show();
			return true;
		}
	}
}
