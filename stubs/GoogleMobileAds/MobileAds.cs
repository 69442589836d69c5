// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api, 3.x): ad requests that fill after a
// frame unless AdsStandIn says no fill. Nothing is drawn; showing an ad raises its opening events at once and
// its closing ones on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>Control surface for the host and the tests: fill and the count of ads shown per kind. ADS_NO_FILL=1 sets NoFill.</summary>
    public static class AdsStandIn
    {
        public static bool NoFill { get; set; } = Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1";
        public static int InterstitialsShown { get; internal set; }
        public static int RewardedVideosShown { get; internal set; }

        /// <summary>Answers a request on a later frame, as the plug-in's event executor does: loaded, or failed with "No fill".</summary>
        internal static void Fill(Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            bool noFill = NoFill;
            Engine.Later(() =>
            {
                if (noFill)
                {
                    failed(new AdFailedToLoadEventArgs { Message = "No fill" });
                }
                else
                {
                    loaded();
                }
            });
        }
    }

    public class MobileAds
    {
        /// <summary>
        /// Initialize does nothing in this stub, whereas the plugin starts the Mobile Ads SDK here.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        bool loaded;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            AdsStandIn.Fill(() =>
            {
                if (!destroyed)
                {
                    loaded = true;
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
            }, e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            AdsStandIn.InterstitialsShown++;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Engine.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdsStandIn.Fill(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            AdsStandIn.RewardedVideosShown++;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Engine.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        /// <summary>
        /// The width and height are ignored here, whereas the plugin's AdSize keeps them as the
        /// size of the banner it requests.
        /// </summary>
        public AdSize(int width, int height) { }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            AdsStandIn.Fill(() => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
        }

        /// <summary>
        /// Show and Hide do nothing in this stub, whereas in the plugin they show and hide the
        /// banner over the game view.
        /// </summary>
        public void Show() { }

        public void Hide() { }
    }

    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set; }
    }

    public class CustomNativeTemplateAd
    {
        readonly string templateId;
        readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        internal CustomNativeTemplateAd(string templateId)
        {
            this.templateId = templateId;
        }

        /// <summary>
        /// Any key gives a blank texture named after the template id and the key, made on the first
        /// call and cached for later calls, rather than the ad's image asset.
        /// </summary>
        public Texture2D GetTexture2D(string key)
        {
            if (!textures.TryGetValue(key, out Texture2D texture))
            {
                textures[key] = texture = new Texture2D { name = templateId + "/" + key };
            }
            return texture;
        }

        /// <summary>
        /// Nothing is recorded in this stub, whereas the plugin reports the impression to the ad
        /// server.
        /// </summary>
        public void RecordImpression() { }
    }

    public class AdLoader
    {
        readonly string templateId;

        public event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        AdLoader(Builder builder)
        {
            templateId = builder.templateId;
        }

        public void LoadAd(AdRequest request)
        {
            AdsStandIn.Fill(() => OnCustomNativeTemplateAdLoaded?.Invoke(this,
                new CustomNativeEventArgs { nativeAd = new CustomNativeTemplateAd(templateId) }),
                e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public class Builder
        {
            internal string templateId;

            public Builder(string adUnitId) { }

            public Builder ForCustomNativeAd(string templateId)
            {
                this.templateId = templateId;
                return this;
            }

            public AdLoader Build()
            {
                return new AdLoader(this);
            }
        }
    }
}
