// Stand-ins for the ad networks (the AdMob plug-in's GoogleMobileAd and StartApp) and for Play Games
// sign-in and leaderboards (GooglePlayConnection, GooglePlayManager). There is no network: an ad loads
// when asked and, shown, finishes and calls back; each call says what it did in Debug.Log.
using System;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner
{
	public bool IsLoaded = true, IsOnScreen, ShowOnLoad = true;

	public void Show()
	{
		IsOnScreen = true;
		Debug.Log("AdMob: banner shown");
	}

	public void Hide()
	{
		IsOnScreen = false;
		Debug.Log("AdMob: banner hidden");
	}
}

public class GoogleMobileAdController
{
	public event Action OnRewardedVideoLoaded, OnRewardedVideoAdClosed;
	bool loaded;

	public void LoadRewardedVideo()
	{
		loaded = true;
		Debug.Log("AdMob: rewarded video loaded");
		OnRewardedVideoLoaded?.Invoke();
	}

	public void ShowRewardedVideo()
	{
		if (!loaded)
		{
			Debug.Log("AdMob: no rewarded video loaded");
			return;
		}
		loaded = false;
		Debug.Log("AdMob: rewarded video shown");
		// The close callback comes straight after showing, within this call; a real rewarded video
		// stays on screen until the user closes it.
		OnRewardedVideoAdClosed?.Invoke();
	}
}

public static class GoogleMobileAd
{
	public static event Action OnInterstitialLoaded, OnInterstitialOpened, OnInterstitialClosed, OnInterstitialFailedLoading;
	public static readonly GoogleMobileAdController controller = new GoogleMobileAdController();
	public static bool IsInited { get; private set; }
	static bool interstitial;

	public static void Init()
	{
		IsInited = true;
		Debug.Log("AdMob: initialised");
	}

	public static void LoadInterstitialAd()
	{
		interstitial = true;
		Debug.Log("AdMob: interstitial loaded");
		// The loaded event fires inside this call and loading never fails, so
		// OnInterstitialFailedLoading is never raised. The real plug-in loads over the network and
		// reports success or failure later.
		OnInterstitialLoaded?.Invoke();
	}

	public static void ShowInterstitialAd()
	{
		if (!interstitial)
		{
			Debug.Log("AdMob: no interstitial loaded");
			return;
		}
		interstitial = false;
		OnInterstitialOpened?.Invoke();
		Debug.Log("AdMob: interstitial shown and closed");
		OnInterstitialClosed?.Invoke();
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		Debug.Log("AdMob: banner loaded at " + anchor);
		return new GoogleMobileAdBanner();
	}
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		public interface AdEventListener
		{
			void onReceiveAd();
			void onFailedToReceiveAd();
		}

		public interface AdDisplayListener
		{
			void adHidden();
			void adDisplayed();
			void adClicked();
		}

		public interface VideoListener
		{
			void onVideoCompleted();
		}

		public enum AdMode { REWARDED_VIDEO }

		static bool loaded, video;
		static VideoListener videoListener;

		public static void setVideoListener(VideoListener listener) => videoListener = listener;

		public static void loadAd(AdEventListener listener = null) => Load(false, listener);

		public static void loadAd(AdMode mode, AdEventListener listener) => Load(true, listener);

		static void Load(bool rewarded, AdEventListener listener)
		{
			loaded = true;
			video = rewarded;
			Debug.Log("StartApp: " + (rewarded ? "rewarded video" : "ad") + " loaded");
			listener?.onReceiveAd();
		}

		public static void showAd(AdDisplayListener listener)
		{
			if (!loaded)
			{
				Debug.Log("StartApp: no ad loaded");
				return;
			}
			var rewarded = video;
			loaded = false;
			Debug.Log("StartApp: " + (rewarded ? "rewarded video" : "ad") + " shown");
			listener?.adDisplayed();
			if (rewarded) videoListener?.onVideoCompleted();
			listener?.adHidden();
		}

		/// <summary>Shows no exit ad, so the game handles the back key itself.</summary>
		public static bool onBackPressed(string gameObjectName)
		{
			Debug.Log("StartApp: back pressed, no exit ad");
			return false;
		}
	}
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection
{
	public static GPConnectionState State { get; private set; }
	public static GooglePlayConnection Instance { get; } = new GooglePlayConnection();

	public void Connect()
	{
		State = GPConnectionState.STATE_CONNECTED;
		Debug.Log("Play Games: connected");
	}
}

public class GooglePlayManager
{
	public static GooglePlayManager Instance { get; } = new GooglePlayManager();

	public void ShowLeaderBoard(string leaderboardId) => Debug.Log("Play Games: leaderboard " + leaderboardId + " shown");

	public void SubmitScore(string leaderboardId, long score) => Debug.Log("Play Games: score " + score + " submitted to " + leaderboardId);
}
