using System;
using GoogleMobileAds.Api;
using MIVEFEN.Networking;

namespace MIVEFEN.Ads.Wrappers
{
	/// <summary>
	/// One interstitial placement. An interstitial object shows once, so a load after it was used makes a
	/// new one. The plug-in's callbacks are queued for the ad manager to run on the main thread.
	/// </summary>
	public class InterstitialAdWrapper
	{
		private InterstitialAd ad;
		private IBlockingQueue<Action> queue;
		private bool loading;

		public string id { get; set; }
		public bool wasUsed { get; set; }

		public event Action<string> AdClosedEvent;
		public event Action<string, string> AdLoadFailEvent;
		public event Action<string> AdLoadSuccessEvent;
		public event Action<string> AdWillPlayEvent;

		public void Create(string id, IBlockingQueue<Action> pendingActionQueue)
		{
			this.id = id;
			queue = pendingActionQueue;
		}

		public bool IsLoaded()
		{
			return ad != null && !wasUsed && ad.IsLoaded();
		}

		/// <summary>
		/// Does nothing before Create, while a request is out, or while an unused ad is ready.
		/// </summary>
		public void Load()
		{
			if (queue == null || loading || IsLoaded())
			{
				return;
			}
			if (ad != null)
			{
				ad.Destroy();
			}
			ad = new InterstitialAd(id);
			wasUsed = false;
			loading = true;
			ad.OnAdLoaded += (s, e) => queue.Enqueue(() => { loading = false; AdLoadSuccessEvent?.Invoke(id); });
			ad.OnAdFailedToLoad += (s, e) => queue.Enqueue(() => { loading = false; AdLoadFailEvent?.Invoke(id, e.Message); });
			ad.OnAdOpening += (s, e) => queue.Enqueue(() => AdWillPlayEvent?.Invoke(id));
			ad.OnAdClosed += (s, e) => queue.Enqueue(() => AdClosedEvent?.Invoke(id));
			ad.LoadAd(new AdRequest.Builder().Build());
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
