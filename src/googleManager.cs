/*
 * Connects the game to Google Play Games (sign-in, achievements, leaderboards) and to AdMob banner
 * and rewarded-video ads. Sign-in starts in Start, and the static isLoggedIn flag is then kept
 * current from service events; gamemanager reads it before submitting scores. Ads are set up only
 * when Purchaser calls initializeAds. The rewarded-video callbacks use the static rewarded and
 * adused flags to either continue the run through UImanager and gamemanager or skip it.
 */
using UnityEngine;

public class googleManager : MonoBehaviour
{
    string[] scopesArray = new string[] { com.google.game.Scopes.GAMES };
    public static bool isLoggedIn;
    public string AppId;
    public string BannerID;
    public string InterstitialID;
    public string VideoAdsID;
    public static bool adused;
    public static bool rewarded;
    UnityEngine.SocialPlatforms.ILeaderboard leaderboard;

    // Start is called before the first frame update
    void Start()
    {
        adused = false;
        com.google.game.GoogleServce.Instance().googleEventHandler += onGoogleEvent;

        if (com.google.game.GoogleServce.Instance().checkServiceAvailable())
        {
            Debug.Log("Google service available ! trying to sign in....");
            com.google.game.GoogleServce.Instance().sign(scopesArray);
            // isLoggedIn turns true as soon as sign-in is requested, before any result arrives;
            // onGoogleEvent later sets it from the actual success or failure event.
            isLoggedIn = true;
        }
        else
        {
            Debug.Log("Google service not available !");
            isLoggedIn = false;
        }
    }

    void onGoogleEvent(string eventName, string data)
    {
        Debug.Log(eventName + "----***-------" + data);

        if (eventName == com.google.game.GoogleServiceEvent.onSignInSuccess)
        {
            isLoggedIn = true;
        }
        else if (eventName == com.google.game.GoogleServiceEvent.onSignInFail)
        {
            isLoggedIn = false;
        }
    }

    public void unlockAchievement(string id)
    {
        com.google.game.GoogleGame.Instance().unlockAchievement(id);
    }

    public void incrementachievement(string id)
    {
        com.google.game.GoogleGame.Instance().incrementAchievement(id, 1);
    }

    public void initializeAds()
    {
        admob.Admob.Instance().initSDK(AppId, new admob.AdProperties());

        // checkreciept reads the store controller, so this may run only after
        // Purchaser.OnInitialized, its only caller.
        if (!FindObjectOfType<Purchaser>().checkreciept())
        {
            admob.Admob.Instance().showBannerRelative(BannerID, admob.AdSize.BANNER, admob.AdPosition.TOP_CENTER, 0, "defaultBanner");
        }

        // This runs after the banner may already have been shown above, so the saved adsUnlocked
        // key or a receipt removes it again. With a receipt, the banner is not shown in the first
        // place.
        if (ZPlayerPrefs.HasKey("adsUnlocked") || FindObjectOfType<Purchaser>().checkreciept())
        {
            hide_bannerAds();
        }

        admob.Admob.Instance().loadRewardedVideo(VideoAdsID);
        admob.Admob.Instance().rewardedVideoEventHandler += onRewardedVideoEvent;
    }

    void onRewardedVideoEvent(string eventName, string msg)
    {
        // The flag is set when the reward event arrives and read only when the ad closes.
        // gamemanager.resetAlldata(false) clears it, so within a run it stays set after the first
        // reward.
        if (eventName == admob.AdmobEvent.onRewarded)
        {
            rewarded = true;
        }
        if (eventName == admob.AdmobEvent.onAdClosed)
        {
            // A rewarded close continues the run with resetAlldata(true), which keeps score and
            // coins. Either way a new video is loaded so the next request has one ready.
            if (rewarded)
            {
                Debug.Log("continuing game....");
                FindObjectOfType<UImanager>().continuegame();
                FindObjectOfType<gamemanager>().resetAlldata(true);
                adused = true;
                admob.Admob.Instance().loadRewardedVideo(VideoAdsID);
                return;
            }
            Debug.Log("skipping game....");
            FindObjectOfType<UImanager>().skipad();
            admob.Admob.Instance().loadRewardedVideo(VideoAdsID);
        }
    }

    public bool showVideoAds()
    {
        // Returns whether a video was shown. When none is ready it starts loading one and returns
        // false, so the caller can fall back.
        if (admob.Admob.Instance().isRewardedVideoReady())
        {
            admob.Admob.Instance().showRewardedVideo();
            return true;
        }
        else
        {
            admob.Admob.Instance().loadRewardedVideo(VideoAdsID);
            return false;
        }
    }

    public void btn_ShowLeaderboard()
    {
        com.google.game.GoogleGame.Instance().showLeaderboards();
    }

    public void hide_bannerAds()
    {
        Debug.Log("c3po hiding banner ads...");
        admob.Admob.Instance().removeAllBanner();
    }

    public void showAchievemtns()
    {
        com.google.game.GoogleGame.Instance().showAchievements();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
