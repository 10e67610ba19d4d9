using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
/// <summary>
/// Drives Play Games sign-in, the stored "FBName" gate that unlocks the three menu buttons, and the
/// rewarded video flow that grants coins.
/// </summary>
public class AdmobHelper: MonoBehaviour
{
    public GameObject Loading;
    public GameObject LoadingMain;
    public GameObject Reward;
    public Text Rewardtext;
    public GameObject _obj1;
    public GameObject _obj2;
    public GameObject _obj3;
    public GameObject FBButton;
    public GameObject NameInputFailed;
    RewardBasedVideoAd rewardBasedVideo;
    public GameObject LoginPopUp;

    public void LoginGoogle()
    {
       LoadingMain.SetActive(true);
        // On failure LoadingMain is hidden again and the buttons stay locked, so the player can try again.
        Social.localUser.Authenticate((bool success) => {
          


            Debug.Log(Social.localUser.userName);

            if(success) {
               

                // Storing the name under "FBName" is what Start checks on the next launch to skip
                // the login popup.
                PlayerPrefs.SetString("FBName", Social.localUser.userName);
                NameInputFailed.GetComponent<InputField>().text = PlayerPrefs.GetString("FBName");
                _obj1.GetComponent<Button>().interactable = true;
                _obj2.GetComponent<Button>().interactable = true;
                _obj3.GetComponent<Button>().interactable = true;
                FBButton.SetActive(false);
                LoginPopUp.SetActive(false);
                LoadingMain.SetActive(false);
                return;
            }
            LoadingMain.SetActive(false);

        

        });
    }

    void onGameEvent(int result_code, string eventName, string data)
    {
        Debug.Log("onGameEvent");

        string log = eventName + "-----------" + data;

        Debug.Log(log);
    }

    // Start is called before the first frame update
    void Start()
    {
        LoadingMain.SetActive(false);

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .RequestEmail()
            .RequestIdToken()
            .Build();

        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // Any stored name, even one from an earlier session, counts as signed in; the buttons
        // unlock without authenticating again.
        if (PlayerPrefs.HasKey("FBName"))
        {
            NameInputFailed.GetComponent<InputField>().text = PlayerPrefs.GetString("FBName");
            _obj1.GetComponent<Button>().interactable = true;
            _obj2.GetComponent<Button>().interactable = true;
            _obj3.GetComponent<Button>().interactable = true;
            FBButton.SetActive(false);
            LoginPopUp.SetActive(false);
            LoadingMain.SetActive(false);
        }
        else
        {
            LoginPopUp.SetActive(true);
            _obj1.GetComponent<Button>().interactable = false;
            _obj2.GetComponent<Button>().interactable = false;
            _obj3.GetComponent<Button>().interactable = false;
            FBButton.SetActive(true);
        }

        // The ad SDK must be initialized before the singleton is taken and the first load is
        // requested.
        MobileAds.Initialize("ADMOB_APP_ID");

        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // The ad is preloaded at startup so ShowVideo can usually play it at once.
        rewardBasedVideo.LoadAd(request, "REWARDED_AD_UNIT_ID");

        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        // The reward popup starts hidden and is shown only from HandleRewardBasedVideoRewarded.
        Hide();

    }
    // The ad is one for the app: the handlers come off with this helper, or a reloaded "Main" grants twice.
    void OnDestroy()
    {
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
    }

    //**************Reward Video methods*******************

    public void Hide()
    {
        Reward.SetActive(false);
    }

    private void Update()
    {
        // Back dismisses the loading overlay, which also stops HandleRewardBasedVideoLoaded from
        // auto-showing a late ad.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Loading.SetActive(false);
        }
    }

    /// <summary>
    /// If no ad is ready, this only starts a load; the Loading overlay left active makes the Loaded
    /// handler show it once it arrives.
    /// </summary>
    public void ShowVideo()
    {
        Loading.SetActive(true);

        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }

        else
        {
            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();
            // Load the rewarded video ad with the request.
            rewardBasedVideo.LoadAd(request, "REWARDED_AD_UNIT_ID");
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
        // Loading being active means the player is still waiting, so a background preload
        // finishing does not pop an ad unprompted.
        if(Loading.activeInHierarchy)
        {
            if (rewardBasedVideo.IsLoaded())
            {
                rewardBasedVideo.Show();
            }
        }
        
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Loading.SetActive(false);
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        Loading.SetActive(false);
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
        Loading.SetActive(false);
    }

    /// <summary>
    /// The grant is a fixed 250 coins whatever args.Amount says; for example 1000 stored becomes
    /// 1250.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);

        Reward.SetActive(true);
        int Icons = PlayerPrefs.GetInt("Icons");
        Icons += 250;
        PlayerPrefs.SetInt("Icons", Icons);
        // Needs an active object named "icon text" in the scene, or Find returns null and this
        // line throws.
        GameObject.Find("icon text").GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt("Icons");
        Loading.SetActive(false);

    }
}
