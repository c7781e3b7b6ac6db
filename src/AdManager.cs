/*
 * Coordinates interstitial, rewarded and banner ads from Google AdMob, Unity Ads and StartApp on
 * one persistent object, and can load a named scene once an ad closes. Awake subscribes to each
 * provider's callbacks, which keep the "loaded" flags current. The chooser methods read those
 * flags to pick a provider, fall back to the next one, and finally call LoadLevel directly. The
 * static loadLevelWhenAdClosed and levelname are shared with the nested StartApp listeners and the
 * static Unity Ads callback, so they must be set before an ad is shown. Banners are cached in a
 * static dictionary keyed by the object's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System;

public class AdManager : MonoBehaviour
{
	public string androidGameID = "YOUR_ANDROID_GAME_ID";
	public string iOSGameID = "YOUR_IOS_GAME_ID";

	public bool isTest = false;
	/// <summary>
	/// Static so the static Unity Ads callback and the nested StartApp listeners can read it;
	/// AdmobAndUnityAds and ShowAd set it before showing an ad.
	/// </summary>
	public static bool loadLevelWhenAdClosed = false;
	//Show On start
	[Header("Show On start")]
	public bool showBanner = false;
	public bool showInterstitial = false;
	public bool showStartApp = false;
	//Is Loaded
	[Header("is Loaded")]
	public bool isAdmobVideoLoaded = false;
	public bool isInterstitialLoaded = false;
	/// <summary>
	/// Static because the nested StartApp listener instances set and clear these without any
	/// reference to this component.
	/// </summary>
	public static bool isStartAppInterstitialLoaded = false;
	public static bool isStartAppVideoLoaded = false;
	public bool isUnityAdsLoaded = false;
	//load On Start
	[Header("load On Start")]
	public bool loadAdmobVideo = false;
	public bool loadAdmob = false;
	public bool loadStartAppVideo = false;
	public bool loadStartApp = false;
	public bool loadUnityAds = false;

	[Header("Banner Ad size and Anchor")]
	public GADBannerSize size = GADBannerSize.SMART_BANNER;
	public TextAnchor anchor = TextAnchor.LowerCenter;
	//Unity Ads
	[Header("Unity Ads")]
	[SerializeField]
	private static float reward = 10000f;
	public static string rewardedZone = "rewardedVideo";
	//Circle
	[Header("Circle")]
	public int circleCounter = 0;
	/// <summary>
	/// When true, AdCircle rotates through AdMob, StartApp and Unity Ads in turn; otherwise
	/// admobNunity routes AdCircle to AdmobAndUnityAds.
	/// </summary>
	public bool circle = false;
	public bool admobNunity = false;
	public static string levelname = string.Empty;
	/// <summary>
	/// Backing field for registerdBanners; it is static, so cached banners outlive any single
	/// AdManager instance.
	/// </summary>
	private static Dictionary<string, GoogleMobileAdBanner> _registerdBanners;
	private GoogleMobileAdBanner banner;
	
	private StartApp.StartAppWrapper.AdDisplayListener adDisplayListener;
	private StartApp.StartAppWrapper.AdEventListener adEventListener;
	private StartApp.StartAppWrapper.VideoListener videoListener;

	private void Awake()
	{
        // Keeps this object across scene loads, so event subscriptions and loaded flags persist
        // while the sceneLoaded handler toggles the banner per scene.
        DontDestroyOnLoad(gameObject);

        if (loadUnityAds){
            Advertisement.Initialize(androidGameID, isTest);
        }

        if (!GoogleMobileAd.IsInited)
        {
            // Guarded so the AdMob plugin is initialized only once, even if another AdManager runs
            // Awake.
            GoogleMobileAd.Init();
        }
        //Admob Inits
        GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
        // These handlers keep isInterstitialLoaded and isAdmobVideoLoaded in step with the plugin,
        // and request a new ad after one closes.
        GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;
        GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpened;
        GoogleMobileAd.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
        GoogleMobileAd.controller.OnRewardedVideoLoaded += HandleOnRewardedVideoLoaded;
        GoogleMobileAd.controller.OnRewardedVideoAdClosed += HandleOnRewardedVideoAdClosed;
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
        if (showBanner){ShowBanner();}
        if (loadAdmob){GoogleMobileAd.LoadInterstitialAd();}
        if (loadAdmobVideo){GoogleMobileAd.controller.LoadRewardedVideo();}
        //end of admob
        //StartApp Inits
        adEventListener = new AdEventListenerImplementation();
        videoListener = new VideoListenerImplementation();
        adDisplayListener = new AdDisplayListenerImplementation();

        // Only the video listener is registered globally; the event listener is passed to each
        // loadAd call, and the display listener to each showAd call.
        StartApp.StartAppWrapper.setVideoListener(videoListener);
        if (loadStartApp){StartAppLoadAd();}
        if (loadStartAppVideo){StartAppLoadVideoAd();}
        //end of startapp

    }

        public void Home()
        {
            SceneManager.LoadScene(0);
        }
        
	public bool InternetControl()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

        /// <summary>
        /// Polls Unity Ads readiness every frame so the chooser methods can test a plain bool;
        /// Escape shows a StartApp interstitial.
        /// </summary>
        void Update(){isUnityAdsLoaded = Advertisement.IsReady();

            if (Input.GetKeyUp(KeyCode.Escape)){ShowStartApp();}
        }

            void OnLevelFinishedLoading(Scene scene, LoadSceneMode m)
            {
                Debug.Log("OnLevelWasLoaded");

                // Scene build index 1 hides the banner; every other scene shows it.
                if (scene.buildIndex == 1)
                {
                    HideBanner();
                }
                else
                {
                    ShowBanner();
                }
            }

    /// <summary>
    /// The parity of lvlcount picks the chain: even tries AdMob then StartApp, odd tries Unity Ads
    /// then StartApp. For example, lvlcount 3 gives 3 % 2 = 1, so NoUnityThenStartApp runs. The
    /// default 0 is even, so a bare call tries AdMob first. A negative odd count gives -1, which is
    /// not 0, so it also takes the Unity path. Offline, no ad is tried, and LoadLevel changes scene
    /// only if openlvlafterad was true.
    /// </summary>
    public void AdmobAndUnityAds(string lvlname = "", int lvlcount = 0, bool openlvlafterad = false)
    {
        //for startapp, admob and unity ads
        loadLevelWhenAdClosed = openlvlafterad;
        // levelname is overwritten only when a scene change is requested; otherwise the old value
        // remains, but LoadLevel ignores it because the flag is false.
        if (openlvlafterad == true)
        {
            levelname = lvlname;
        }
        if (!InternetControl())
        {
            LoadLevel();
            return;
        }
        bool unityORadmob = false;
        if ((lvlcount % 2) == 0)
        {
            unityORadmob = true;
        }
        else
        {
            unityORadmob = false;
        }
        if (unityORadmob == true)
        {
            NoAdmobThenStartApp();
        }
        else
        {
            NoUnityThenStartApp(loadLevelWhenAdClosed);
        }

    }

    /// <summary>
    /// Returns true when an ad was chosen and false when none was loaded. In test mode nothing is
    /// displayed, and LoadLevel runs at once. For a real ad, the scene change waits for that
    /// provider's close callback.
    /// </summary>
    public bool NoAdmobThenStartApp()
    {
        Debug.Log("Admob Time");
        if (isInterstitialLoaded == true)
        {
            if (isTest == false){ShowInterstitial();} else {LoadLevel();}
            Debug.Log("ShowInterstitial();");
            return true;
        }
        Debug.Log("Then StartApp Time");

        if (isStartAppInterstitialLoaded == true)
        {
            if (isTest == false){ShowStartApp();} else {LoadLevel();}
            Debug.Log("ShowStartApp();");
            return true;
        }

        LoadLevel();
        Debug.Log("showStartApp return onlevelwasloaded");
        return false;
    }

    public bool NoUnityThenStartApp(bool openlvlafterad)
    {
        Debug.Log("UnityADS Time");
        if (isUnityAdsLoaded == true)
        {
            // ShowAd writes openlvlafterad back into loadLevelWhenAdClosed; here it is the same
            // value AdmobAndUnityAds just set.
            if (isTest == false){ShowAd(string.Empty, openlvlafterad);} else {LoadLevel();}
            Debug.Log("Unity Ads has showed");
            return true;
        }
        Debug.Log("Then StartApp Time");

        if (isStartAppInterstitialLoaded == true)
        {
            if (isTest == false){ShowStartApp();} else {LoadLevel();}
            Debug.Log("ShowStartApp();");
            return true;
        }

        LoadLevel();
        Debug.Log("showStartApp return onlevelwasloaded");
        return false;

    }

    /// <summary>
    /// The counter is incremented before the switch, so the first call hits case 1 (AdMob), the
    /// second case 2 (StartApp), and the third case 3 (Unity Ads), which resets it to 0. A slot
    /// whose ad is not loaded is simply skipped, with no fallback. This path never calls LoadLevel
    /// itself.
    /// </summary>
    public void AdCircle()
    {
        if (circle == true)
        {
            Debug.Log("circleCounter " + circleCounter);

            circleCounter = circleCounter + 1;

            switch (circleCounter)
            {
                case 1:
                    Debug.Log("Time to Admob");
                    if (isInterstitialLoaded == true)
                    {
                        if (isTest == false){ShowInterstitial();}
                        Debug.Log("ShowInterstitial();");
                    }
                    else
                    {
                        Debug.Log("admob return onlevelwasloaded");

                    }
                    break;
                case 2:
                    Debug.Log("Time to StartApp");
                    if (isStartAppInterstitialLoaded == true)
                    {
                        if (isTest == false){ShowStartApp();}
                        Debug.Log("ShowStartApp();");
                    }
                    else
                    {
                        Debug.Log("showStartApp return onlevelwasloaded");
                    }
                    break;
                case 3:
                    Debug.Log("Time to UnityAds");
                    if (isUnityAdsLoaded == true)
                    {
                        if (isTest == false){ShowAd(string.Empty, false);}
                        Debug.Log("ShowAd();");

                    }
                    else
                    {
                        Debug.Log("unity video return onlevelwasloaded");
                    }
                    circleCounter = 0;
                    break;
            }
        }
        else if (admobNunity == true)
        {
            // Post-increment passes the current count and then bumps it, so successive calls
            // alternate parity: 0 takes the AdMob chain, 1 the Unity chain. openlvlafterad
            // defaults to false, so no scene change follows.
            AdmobAndUnityAds(string.Empty, circleCounter++);
        }

    }

    public void Reload()
    {
        Application.LoadLevel(Application.loadedLevelName);
        Debug.Log("Reloaded Level");
    }
    public void ShowAd(string zone = "", bool _openlvlafterad = false)
    {
        loadLevelWhenAdClosed = _openlvlafterad;
        // An empty zone becomes null, so Unity Ads uses its default placement.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        // If the zone is not ready, nothing is shown and the result callback never fires, so
        // LoadLevel is not reached on this path.
        if (Advertisement.IsReady(zone)){Advertisement.Show(zone, options);}
    }

    /// <summary>
    /// Every result ends in LoadLevel, so a requested scene opens whether the ad finished, was
    /// skipped or failed. Only Finished adds the reward.
    /// </summary>
    static void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                        //you cam add something as a reward
                PlayerPrefs.SetFloat("maxScore", PlayerPrefs.GetFloat("maxScore") + reward);
                PlayerPrefs.Save();
                LoadLevel();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                LoadLevel();
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                LoadLevel();
                break;
        }
    }

    /// <summary>
    /// Freezes game time while a Unity ad shows. It waits one frame first so isShowing can turn
    /// true, then restores the saved time scale.
    /// </summary>
    private IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }

    private void OnDestroy()
    {
        HideBanner();
    }
    //Admob Banner

    public void ShowBanner()
    {
        // The banner is reused per object name, so ShowBanner running on every scene load does not
        // create a new banner each time.
        if (registerdBanners.ContainsKey(sceneBannerId))
        {
            banner = registerdBanners[sceneBannerId];
        }
        else
        {
            banner = GoogleMobileAd.CreateAdBanner(anchor, size);
            registerdBanners.Add(sceneBannerId, banner);
        }

        // A banner that is not yet loaded, or already on screen, is not shown here.
        if (banner.IsLoaded &&! banner.IsOnScreen)
        {
            banner.Show();
        }
    }

    public void HideBanner()
    {
        if (registerdBanners.ContainsKey(sceneBannerId))
        {
            banner = registerdBanners[sceneBannerId];

            if (banner.IsLoaded)
            {
                if (banner.IsOnScreen)
                {
                    banner.Hide();
                }
            }
            else
            {
                // A banner that is still loading cannot be hidden, so ShowOnLoad is cleared
                // instead.
                banner.ShowOnLoad = false;
            }
        }
    }

    /// <summary>
    /// Creates the dictionary lazily on first access; all AdManager instances share it.
    /// </summary>
    public static Dictionary<string, GoogleMobileAdBanner> registerdBanners
    {
        get
        {
            if (_registerdBanners == null)
            {
                _registerdBanners = new Dictionary<string, GoogleMobileAdBanner>();
            }
            return _registerdBanners;

        }
    }


    //Admob Rewarded Video 
    public void AdmobRewardedVideoLoad()
    {
        GoogleMobileAd.controller.LoadRewardedVideo();
    }

    public void ShowAdmobRewardedVideoAd()
    {
        GoogleMobileAd.controller.ShowRewardedVideo();
    }

    public void HandleOnRewardedVideoLoaded()
    {
        isAdmobVideoLoaded = true;
    }

    /// <summary>
    /// Clears the flag and immediately requests the next rewarded video, so one can be ready for
    /// the next call.
    /// </summary>
    public void HandleOnRewardedVideoAdClosed()
    {
        isAdmobVideoLoaded = false;

        AdmobRewardedVideoLoad();
    }


    //Admob Interstitial
    public void ShowInterstitial()
    {

        GoogleMobileAd.ShowInterstitialAd();
        Debug.Log("ShowInterstitial");
    }

    void OnInterstitialLoaded()
    {
        isInterstitialLoaded = true;
        Debug.Log("OnInterstitialLoaded");
    }

    /// <summary>
    /// Cleared on open, not only on close, so the chooser methods cannot pick this interstitial
    /// again while it is showing.
    /// </summary>
    void OnInterstitialOpened()
    {
        isInterstitialLoaded = false;
        Debug.Log("OnInterstitialOpened");
    }

    /// <summary>
    /// Requests the next interstitial, then opens the pending scene, if one was requested.
    /// </summary>
    void OnInterstitialClosed()
    {
        isInterstitialLoaded = false;
        GoogleMobileAd.LoadInterstitialAd();
        Debug.Log("OnInterstitialClosed");

        LoadLevel();
    }

    void OnInterstitialFailedLoading()
    {
        isInterstitialLoaded = false;
        Debug.Log("OnInterstitialFailedLoading");
    }

    //this is here  to Load a level
    public static void LoadLevel()
    {
        // Does nothing unless a caller asked for a scene change. It also skips loading when the
        // target scene is already active, so repeated close callbacks do not reload it.
        if (loadLevelWhenAdClosed)
        {
            if (SceneManager.GetActiveScene().name != levelname)
            {
                SceneManager.LoadScene(levelname);
            }
        }
    }

    /// <summary>
    /// The banner cache key is the GameObject's name, so two AdManagers with the same name share
    /// one banner.
    /// </summary>
    public string sceneBannerId
    {
        get
        {
            return gameObject.name;
        }
    }


    /// <summary>
    /// Nested listener instances have no reference to the component, so they work only through the
    /// static flags.
    /// </summary>
    public class AdEventListenerImplementation : StartApp.StartAppWrapper.AdEventListener
    {
        public void onReceiveAd()
        {
            Debug.Log("Ad received");
            isStartAppInterstitialLoaded = true;
        }

        public void onFailedToReceiveAd()
        {
            Debug.Log("Ad failed to receive");
        }
    }

    public class AdDisplayListenerImplementation : StartApp.StartAppWrapper.AdDisplayListener
    {
        /// <summary>
        /// Each display listener owns its own event listener, used to request the next interstitial
        /// after one is displayed.
        /// </summary>
        StartApp.StartAppWrapper.AdEventListener adEventListener = new AdEventListenerImplementation();

        public void adHidden()
        {
            Debug.Log("Ad Hidden");
            // Repeats LoadLevel's check, so closing a StartApp ad opens the requested scene.
            if (loadLevelWhenAdClosed)
            {
                if (SceneManager.GetActiveScene().name != levelname)
                {
                    SceneManager.LoadScene(levelname);
                }
            }
        }

        public void adDisplayed()
        {
            Debug.Log("Ad Displayed");
            isStartAppInterstitialLoaded = false;
            // Reloading right after display lets onReceiveAd set the flag again for the next
            // request.
            StartApp.StartAppWrapper.loadAd(adEventListener);
        }

        public void adClicked()
        {
            Debug.Log("Ad Clicked");
        }
    }

    /// <summary>
    /// Both load methods report through the shared adEventListener, so onReceiveAd sets
    /// isStartAppInterstitialLoaded for rewarded video loads too.
    /// </summary>
    public void StartAppLoadVideoAd()
    {
        StartApp.StartAppWrapper.loadAd(StartApp.StartAppWrapper.AdMode.REWARDED_VIDEO, adEventListener);
        Debug.Log("StartAppLoadVideoAd");
    }

    public void StartAppLoadAd()
    {
        StartApp.StartAppWrapper.loadAd(adEventListener);
        Debug.Log("StartAppLoadAd");
    }

    public void ShowStartApp()
    {
        StartApp.StartAppWrapper.showAd(adDisplayListener);
        Debug.Log("ShowStartApp");
    }

    public class VideoListenerImplementation : StartApp.StartAppWrapper.VideoListener
    {
        public void onVideoCompleted()
        {
            Debug.Log("Rewarded Video Completed");
            // Set when a video completes, not when one loads.
            isStartAppVideoLoaded = true;
        }
    }
}
