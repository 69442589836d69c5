using System;
using GoogleMobileAds.Api;
using MIVEFEN.Networking;
using UnityEngine;

namespace MIVEFEN.Ads.Wrappers
{
	/// <summary>
	/// The banner placement: a banner view of the given size at the top or bottom of the screen, shown or
	/// hidden on request. Its callbacks are queued for the ad manager.
	/// </summary>
	public class BannerAdWrapper
	{
		private BannerView banner;
		private bool loaded;
		private bool visible = true;

		public event Action<string, string> LoadFailEvent;
		public event Action<string> LoadSuccessEvent;

		public void Create(string id, Vector2 size, BannerPosition pos, IBlockingQueue<Action> pendingActionQueue)
		{
			banner = new BannerView(id, new AdSize((int)size.x, (int)size.y), pos == BannerPosition.Top ? AdPosition.Top : AdPosition.Bottom);
			banner.OnAdLoaded += (s, e) => pendingActionQueue.Enqueue(() => { loaded = true; LoadSuccessEvent?.Invoke(id); });
			banner.OnAdFailedToLoad += (s, e) => pendingActionQueue.Enqueue(() => LoadFailEvent?.Invoke(id, e.Message));
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public bool IsVisible()
		{
			return loaded && visible;
		}

		public void Load()
		{
			if (banner != null)
			{
				banner.LoadAd(new AdRequest.Builder().Build());
			}
		}

		public void SetVisibility(bool visible)
		{
			this.visible = visible;
			if (banner == null)
			{
				return;
			}
			if (visible)
			{
				banner.Show();
			}
			else
			{
				banner.Hide();
			}
		}
	}
}
