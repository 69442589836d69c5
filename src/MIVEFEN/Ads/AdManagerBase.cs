/*
 * Runs a per-subclass singleton that manages entry and in-game interstitials, a rewarded video, a
 * banner and a native ad, each held in a wrapper. A subclass calls Init with the ids, and
 * InitBanner for the banner. Each non-empty id creates its placement and subscribes this class's
 * private callbacks. Every placement is handed one shared action queue, which Update drains each
 * frame on Unity's main thread. Load failures schedule retries after fixed delays, and closes
 * schedule reloads and raise public events for game code.
 */
using System.Security.Policy;
using GoogleMobileAds.Api;
using MIVEFEN.Networking;
using UnityEngine;

namespace MIVEFEN.Ads
{
    /// <summary>
    /// T is the concrete subclass, so Instance and Create hand back that type directly.
    /// </summary>
    public abstract class AdManagerBase<T> : MonoBehaviour where T : AdManagerBase<T>
    {
        protected AdManagerBase()
        {
        }

        /// <summary>
        /// Each event starts with an empty handler, so invoking it with no subscribers does not hit
        /// a null delegate.
        /// </summary>
        public event System.Action InterstitialClosedEvent = () => { };
        
        public event System.Action<bool> RewardedVideoClosedEvent = (r) => { };
        public event System.Action<bool> RewardedResponseEvent = (r) => { };
        public event System.Action RewardedVideoLoadedEvent = () => { };

        public event System.Action NativeAdLoadedEvent = () => { };

        private static T instance;
        public static T Instance
        {
            get
            {
                // Unity's Object bool test is false both for null and for a destroyed component,
                // so either case creates a new instance.
                if (!instance) { Create(); }
                return instance;
            }
        }

        /// <summary>
        /// Each call makes a new persistent GameObject named after T and points instance at the
        /// component added to it.
        /// </summary>
        public static void Create()
        {
            GameObject go = new GameObject(typeof(T).Name);
            GameObject.DontDestroyOnLoad(go);
            instance = go.AddComponent<T>();
        }

        private Wrappers.InterstitialAdWrapper entryInterstitial = new Wrappers.InterstitialAdWrapper();
        private Wrappers.InterstitialAdWrapper ingameInterstitial = new Wrappers.InterstitialAdWrapper();
        private Wrappers.RewardedVideoWrapper rewardedVideo = new Wrappers.RewardedVideoWrapper();
        private Wrappers.BannerAdWrapper banner = new Wrappers.BannerAdWrapper();
        private Wrappers.NativeAdWrapper nativeAd = new Wrappers.NativeAdWrapper();

        /// <summary>
        /// Delays in seconds used with Invoke for reloads after a success or retries after a
        /// failure.
        /// </summary>
        private float secondsToRequestInterstitialOnSuccess = 0.5f;
        private float secondsToRequestInterstitialOnFail = 10f;
        private float secondsToRequestVideoAdOnSuccess = 2f;
        private float secondsToRequestVideoAdOnFail = 10f;
        private float secondsToRequestBannerOnFail = 10f;
        private float secondsToRequestNativeOnFail = 15f;

        /// <summary>
        /// Handed to every wrapper; the actions placed in it run only when Update drains it.
        /// </summary>
        private IBlockingQueue<System.Action> pendingActionQueue = new BlockingQueue<System.Action>();

        /// <summary>
        /// MobileAds is initialized before any placement is created. The in-game interstitial is
        /// not loaded here; its first load comes from MarkLoaderFinished, a close, or a failure
        /// retry.
        /// </summary>
        protected void Init(string appId, string entryId, string ingameId, string rewardedId, string nativeId)
        {
            MobileAds.Initialize(appId);

            CreateInterstitialPlacement(entryInterstitial, entryId);
            CreateInterstitialPlacement(ingameInterstitial, ingameId);
            CreateRewardedPlacement(rewardedVideo, rewardedId);
            CreateNativeAd(nativeAd, nativeId);


            // AdsEnabled gates only the entry interstitial here; the rewarded video and native ad
            // are requested regardless.
            if (AdsEnabled)
            {
                entryInterstitial.Load();
            }
            RequestRewardedVideo();
            RequestNativeAd();
        }

        /// <summary>
        /// Does nothing when AdsEnabled is false, so the banner is then never created or loaded.
        /// </summary>
        protected void InitBanner(string bannerId, Vector2 size, BannerPosition pos)
        {
            if (AdsEnabled)
            {
                CreateBannerPlacement(banner, bannerId, size, pos);
                RequestBanner();
            }
        }
        

        #region helpers
        /// <summary>
        /// A null or empty id leaves the placement uncreated and without subscriptions; the same
        /// rule holds in the three helpers below.
        /// </summary>
        private void CreateInterstitialPlacement(Wrappers.InterstitialAdWrapper placement, string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                placement.Create(id, pendingActionQueue);
                placement.AdLoadSuccessEvent += InterstitialLoaded;
                placement.AdLoadFailEvent += InterstitialLoadFail;
                placement.AdWillPlayEvent += InterstitialWillPlay;
                placement.AdClosedEvent += InterstitialClosed;
            }
        }

        private void CreateRewardedPlacement(Wrappers.RewardedVideoWrapper placement, string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                placement.Create(id, pendingActionQueue);
                placement.AdLoadSuccessEvent += RewardedVideoLoaded;
                placement.AdLoadFailEvent += RewardedVideoLoadFail;
                placement.AdWillPlayEvent += RewardedVideoWillPlay;
                placement.AdClosedEvent += RewardedVideoClosed;
                placement.AdRewardEvent += RewardResponse;
            }
        }

        private void CreateBannerPlacement(Wrappers.BannerAdWrapper placement, string id, Vector2 size, BannerPosition pos)
        {
            if (!string.IsNullOrEmpty(id))
            {
                placement.Create(id, size, pos, pendingActionQueue);
                placement.LoadSuccessEvent += BannerLoaded;
                placement.LoadFailEvent += BannerLoadFail;
            }
        }

        private void CreateNativeAd(Wrappers.NativeAdWrapper placement, string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                placement.Create(id, pendingActionQueue);
                placement.AdLoadSuccessEvent += NativeAdLoaded;
                placement.AdLoadFailEvent += NativeAdLoadFail;
            }
        }
        #endregion

        #region Callbacks Interstitial
        private void RequestIngameInterstitial()
        {
            ingameInterstitial.Load();
        }

        private void InterstitialLoaded(string id)
        {
        }

        /// <summary>
        /// Failures of either interstitial placement schedule a reload of the in-game one, never
        /// the entry one. The string passed to Invoke must match the method name exactly, or the
        /// call silently never happens.
        /// </summary>
        private void InterstitialLoadFail(string id, string message)
        {
            Invoke("RequestIngameInterstitial", secondsToRequestInterstitialOnFail);
        }

        private void InterstitialWillPlay(string id)
        {
        }

        /// <summary>
        /// Marks the placement whose id matches as used, schedules an in-game reload half a second
        /// later, then notifies listeners.
        /// </summary>
        private void InterstitialClosed(string id)
        {
            if(id == ingameInterstitial.id)
            { 
                ingameInterstitial.wasUsed = true;
            } 
            else if (id == entryInterstitial.id)
            {
                entryInterstitial.wasUsed = true;
            }

            Invoke("RequestIngameInterstitial", secondsToRequestInterstitialOnSuccess);

            InterstitialClosedEvent.Invoke();
        }
        #endregion
        #region Callbacks RewardedVideo
        private void RequestRewardedVideo()
        {
            rewardedVideo.Load();
        }

        private void RewardedVideoLoaded(string id)
        {
            RewardedVideoLoadedEvent.Invoke();
        }

        private void RewardedVideoLoadFail(string id, string message)
        {
            Invoke("RequestRewardedVideo", secondsToRequestVideoAdOnFail);
        }

        private void RewardedVideoWillPlay(string id)
        {
        }


        /// <summary>
        /// Schedules the next rewarded load 2 seconds after closing, then passes the reward flag on
        /// to listeners.
        /// </summary>
        private void RewardedVideoClosed(string id, bool rewardEarned)
        {
            Invoke("RequestRewardedVideo", secondsToRequestVideoAdOnSuccess);
            RewardedVideoClosedEvent.Invoke(rewardEarned);
        }

        /// <summary>
        /// Currently used via admob only
        /// </summary>
        /// <param name="rewardEarned">If set to <c>true</c> the reward was earned.</param>
        private void RewardResponse(bool rewardEarned)
        {
            // The close callback reports the reward again and schedules the reload.
            RewardedResponseEvent.Invoke(rewardEarned);
        }
        #endregion
        #region Callbacks Banner
        public bool IsBannerLoaded()
        {

            return banner.IsLoaded();
        }

        public bool IsBannerVisible()
        {
            return banner.IsVisible();
        }

        public void SetBannerVisibility(bool visible)
        {
            banner.SetVisibility(visible);
        }

        private void RequestBanner()
        {
            banner.Load();
        }

        private void BannerLoaded(string id)
        {
        }

        /// <summary>
        /// A failed banner load is retried every 10 seconds until one succeeds.
        /// </summary>
        private void BannerLoadFail(string id, string message)
        {
            Invoke("RequestBanner", secondsToRequestBannerOnFail);
        }
        #endregion

        #region Callbacks NativeAd
        private void NativeAdLoaded(string id)
        {
            NativeAdLoadedEvent.Invoke();
        }

        /// <summary>
        /// A failed native load is retried after 15 seconds.
        /// </summary>
        private void NativeAdLoadFail(string id, string message)
        {
            Invoke("RequestNativeAd", secondsToRequestNativeOnFail);
        }
        #endregion

        /// <summary>
        /// Runs queued actions until the queue is empty. An action that enqueues another action has
        /// it run in the same loop.
        /// </summary>
        private void Update()
        {
            System.Action a = null;
            while ((a = pendingActionQueue.DequeueNonBlocking()) != null)
            {
                a.Invoke();
            }
        }
        


        /// <summary>
        /// Subclasses can override this; false stops only the entry interstitial load and the
        /// banner setup.
        /// </summary>
        public virtual bool AdsEnabled
        {
            get
            {
                return true;
            }
        } 
        
        #region Public API
        
        /// <summary>
        /// Should be called from Loader to mark the current level session has finished and can request new interstitial ad
        /// </summary>
        public void MarkLoaderFinished()
        {
            // Skips the request if a delayed reload is already pending, so only one load is
            // started.
            if (!IsInvoking("RequestIngameInterstitial")) { RequestIngameInterstitial(); }
        }

        /// <summary>
        /// Returns true if the entry Ad is Cached
        /// </summary>
        protected bool IsEntryInterstitialCached()
        {
            return entryInterstitial.IsLoaded();
        }

        /// <summary>
        /// Returns true if the ingame Ad is Cached
        /// </summary>
        protected bool IsGameInterstitialCached()
        {
            return ingameInterstitial.IsLoaded();
        }

        /// <summary>
        /// Returns whatever the wrapper's TryShow reports; this class adds no extra check.
        /// </summary>
        protected bool TryShowEntryInterstitial()
        {
            return entryInterstitial.TryShow();
        }

        protected bool TryShowGameInterstitial()
        {
            return ingameInterstitial.TryShow();
        }

        /// <summary>
        /// Returns true if the rewarded video Ad is Cached
        /// </summary>
        public bool IsRewardedVideoCached()
        {
            return rewardedVideo.IsLoaded();
        }

        /// <summary>
        /// Shows a Rewarded Video ad. The result is reported through RewardedVideoClosedEvent.
        /// </summary>
        public bool TryShowRewardedVideo()
        {
            // Returns the wrapper's TryShow result; the reload happens later, in
            // RewardedVideoClosed.
            return rewardedVideo.TryShow();
        }
        #endregion
        #region AdmobNativeAd
        private void RequestNativeAd()
        {
            nativeAd.Load();
        }
        /// <summary>
        /// Calls the wrapper's ForceLoad, whereas the startup and failure-retry path use Load.
        /// </summary>
        public void RequestNewNativeAd()
        {
            nativeAd.ForceLoad();
        }

        public bool IsNativeAdLoaded()
        {
            return nativeAd.IsLoaded();
        }

        public Texture2D GetNativeAdTexture()
        {
            return nativeAd.GetTexture();
        }

        /// <summary>
        /// Passes the GameObject to the native wrapper and returns its result.
        /// </summary>
        public bool RegisterNativeAdGameobject(GameObject go)
        {
            return nativeAd.RegisterGameobject(go);
        }
        #endregion


        #region Tools
        protected bool IsTablet()
        {
            return Internal.AdHelper.IsTablet();
        }

        protected string GetTag()
        {
            // Yields the subclass name in brackets plus a trailing space, for prefixing log text.
            return "[" + typeof(T).Name + "] ";
        }
        #endregion
    }
}
