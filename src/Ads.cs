/*
 * Wraps Google Mobile Ads banner, interstitial and rewarded-video ads behind static methods that
 * share one lazily created instance. Callers request, show, destroy or query an ad by AdsType. The
 * private instance builds the ad object, attaches its event handlers and loads it. Some SDK
 * callbacks are passed on to the static OnAdsLoaded, OnAdsOpened, OnAdsFinished and OnAdsFailed
 * delegates. A closed interstitial or rewarded video is requested again at once, and two static
 * flags track whether a rewarded video is loading or already loaded.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class Ads
{
	/// <summary>
	/// argType and argAmount carry the reward type and amount; only the rewarded handler fills
	/// them, and every other caller leaves them at null and 0.
	/// </summary>
	public delegate void AdsEvent(AdsType _type, string argType = null, double argAmount = 0f);

	public enum AdsType
	{
		banner,
		interstitial,
		rewardVideo
	}

	/// <summary>
	/// True from RequestRewardVideo until the load or failure callback, so RequestAds does not
	/// start a second rewarded load while one is pending.
	/// </summary>
	private static bool m_isRewardRequesting;

	public static Ads.AdsEvent OnAdsLoaded;

	public static Ads.AdsEvent OnAdsFinished;

	public static Ads.AdsEvent OnAdsOpened;

	public static Ads.AdsEvent OnAdsFailed;

	private static Ads _instance;

	private BannerView bannerView;

	private InterstitialAd interstitial;

	private RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// Set by the loaded callback and cleared on failure, on reward and on close.
	/// </summary>
	public static bool IsRewardLoaded { get; private set; }

	public static void RequestAds(AdsType type)
	{
		switch (type)
		{
		case AdsType.banner:
			Instance.RequestBanner();
			break;
		case AdsType.interstitial:
			Instance.RequestInterstitial();
			break;
		case AdsType.rewardVideo:
			// A rewarded request is skipped while one is in flight or a video is already waiting
			// to be shown.
			if (!m_isRewardRequesting && !IsRewardLoaded)
			{
				Instance.RequestRewardVideo();
			}
			break;
		}
	}

	public static bool ShowAds(AdsType type)
	{
		switch (type)
		{
		case AdsType.banner:
			// For banners, showing means building and loading a fresh banner view; true is
			// returned before the ad has actually loaded.
			return Instance.RequestBanner();
		case AdsType.interstitial:
			return Instance.ShowInterstitial();
		case AdsType.rewardVideo:
			return Instance.ShowRewardVideo();
		default:
			return false;
		}
	}

	public static void DestoryAds(AdsType type)
	{
		switch (type)
		{
		case AdsType.banner:
			if (Instance.bannerView != null)
			{
				Instance.bannerView.Destroy();
				Instance.bannerView = null;
			}
			break;
		case AdsType.interstitial:
			if (Instance.interstitial != null)
			{
				Instance.interstitial.Destroy();
				Instance.interstitial = null;
			}
			break;
		}
	}

	public static bool IsLoad(AdsType type)
	{
		switch (type)
		{
		case AdsType.banner:
			// A banner counts as loaded as soon as its view exists, without waiting for the load
			// callback.
			return Instance.bannerView != null;
		case AdsType.interstitial:
			return Instance.interstitial != null && Instance.interstitial.IsLoaded();
		case AdsType.rewardVideo:
			return Instance.rewardBasedVideo != null && Instance.rewardBasedVideo.IsLoaded();
		default:
			return false;
		}
	}

	private static Ads Instance
	{
		get
		{
			// The first use of any static member that needs the instance runs init, which starts
			// the SDK and hooks the rewarded-video handlers once.
			if (_instance == null)
			{
				_instance = new Ads();
				_instance.init();
			}
			return _instance;
		}
	}

	private void init()
	{
		string appId = "YOUR_ADMOB_APP_ID";
		MobileAds.SetiOSAppPauseOnBackground(true);
		MobileAds.Initialize(appId);
		// The rewarded ad object comes from the SDK's shared instance, and its handlers are
		// attached only here, so each event reaches these handlers once.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
	}

	private AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder().Build();
	}

	private bool RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		// The old banner is destroyed before it is replaced, and the new view's handlers are
		// attached before LoadAd so its load events reach them.
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
		bannerView.LoadAd(CreateAdRequest());
		return true;
	}

	private void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		// As with banners, only one interstitial object is kept; the previous one is destroyed
		// before a new one is built and loaded.
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(adUnitId);
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += HandleInterstitialOpened;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		interstitial.LoadAd(CreateAdRequest());
	}

	private bool ShowInterstitial()
	{
		if (interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
			return true;
		}
		return false;
	}

	private void RequestRewardVideo()
	{
		string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
		// The flag is raised before LoadAd and lowered only by the loaded or failed handler.
		m_isRewardRequesting = true;
		rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
	}

	private bool ShowRewardVideo()
	{
		if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
			return true;
		}
		return false;
	}

	private void HandleAdLoaded(object sender, EventArgs args)
	{
		if (OnAdsLoaded != null)
		{
			OnAdsLoaded(AdsType.banner);
		}
	}

	private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	private void HandleAdOpened(object sender, EventArgs args)
	{
		if (OnAdsOpened != null)
		{
			OnAdsOpened(AdsType.banner);
		}
	}

	private void HandleAdClosed(object sender, EventArgs args)
	{
		if (OnAdsFinished != null)
		{
			OnAdsFinished(AdsType.banner);
		}
	}

	private void HandleAdLeftApplication(object sender, EventArgs args)
	{
	}

	private void HandleInterstitialLoaded(object sender, EventArgs args)
	{
	}

	private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	private void HandleInterstitialOpened(object sender, EventArgs args)
	{
	}

	private void HandleInterstitialClosed(object sender, EventArgs args)
	{
		if (OnAdsFinished != null)
		{
			OnAdsFinished(AdsType.interstitial);
		}
		// Requesting again right after close means a later ShowAds call can find a loaded
		// interstitial.
		RequestInterstitial();
	}

	private void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
	}

	private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		m_isRewardRequesting = false;
		IsRewardLoaded = true;
		if (OnAdsLoaded != null)
		{
			OnAdsLoaded(AdsType.rewardVideo);
		}
	}

	private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		m_isRewardRequesting = false;
		IsRewardLoaded = false;
		if (OnAdsFailed != null)
		{
			OnAdsFailed(AdsType.rewardVideo);
		}
	}

	private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
	}

	private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
	}

	private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// Closing clears the loaded flag, notifies listeners, then loads the next video directly,
		// without the in-flight check that RequestAds applies.
		IsRewardLoaded = false;
		if (OnAdsFinished != null)
		{
			OnAdsFinished(AdsType.rewardVideo);
		}
		RequestRewardVideo();
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		// If the SDK raises both the rewarded and closed events for one view, listeners get
		// OnAdsFinished twice: first here with the reward type and amount, then from the close
		// handler with null and 0.
		IsRewardLoaded = false;
		if (OnAdsFinished != null)
		{
			OnAdsFinished(AdsType.rewardVideo, type, amount);
		}
	}

	private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
	}
}
