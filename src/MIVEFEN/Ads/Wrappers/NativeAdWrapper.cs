using System;
using GoogleMobileAds.Api;
using MIVEFEN.Networking;
using UnityEngine;

namespace MIVEFEN.Ads.Wrappers
{
	/// <summary>
	/// The native placement: a custom native ad whose image the game shows itself. A loaded ad stays until a
	/// forced load replaces it. Its callbacks are queued for the ad manager.
	/// </summary>
	public class NativeAdWrapper
	{
		// The custom native format of Google's sample native ad unit.
		private const string TemplateId = "10063170";
		private const string ImageAsset = "Image";

		private string id;
		private IBlockingQueue<Action> queue;
		private CustomNativeTemplateAd nativeAd;
		private bool loading;

		public event Action<string, string> AdLoadFailEvent;
		public event Action<string> AdLoadSuccessEvent;

		public void Create(string id, IBlockingQueue<Action> pendingActionQueue)
		{
			this.id = id;
			queue = pendingActionQueue;
		}

		public bool IsLoaded()
		{
			return nativeAd != null;
		}

		public void Load()
		{
			if (!IsLoaded())
			{
				ForceLoad();
			}
		}

		public void ForceLoad()
		{
			if (queue == null || loading)
			{
				return;
			}
			loading = true;
			AdLoader loader = new AdLoader.Builder(id).ForCustomNativeAd(TemplateId).Build();
			loader.OnCustomNativeTemplateAdLoaded += (s, e) => queue.Enqueue(() => { loading = false; nativeAd = e.nativeAd; AdLoadSuccessEvent?.Invoke(id); });
			loader.OnAdFailedToLoad += (s, e) => queue.Enqueue(() => { loading = false; AdLoadFailEvent?.Invoke(id, e.Message); });
			loader.LoadAd(new AdRequest.Builder().Build());
		}

		public Texture2D GetTexture()
		{
			return IsLoaded() ? nativeAd.GetTexture2D(ImageAsset) : null;
		}

		/// <summary>
		/// Called when the ad's image is placed on go; the ad then counts an impression.
		/// </summary>
		public bool RegisterGameobject(GameObject go)
		{
			if (!IsLoaded() || go == null)
			{
				return false;
			}
			nativeAd.RecordImpression();
			return true;
		}
	}
}
