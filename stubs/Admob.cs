// Stand-in for the AdMob plug-in (an ad service, not rebuilt): the banner is kept and printed; a
// rewarded video is ready once loaded, and showing it plays it through (onRewarded, then onAdClosed)
// unless a test sets watchToEnd to false, which closes it unrewarded.
using System;

namespace admob
{
    public static class AdmobEvent
    {
        public const string onRewarded = "onRewarded", onAdClosed = "onAdClosed";
    }

    public class AdProperties
    {
    }

    public class AdSize
    {
        public static AdSize BANNER = new AdSize();
    }

    public static class AdPosition
    {
        public const int TOP_CENTER = 1;
    }

    public class Admob
    {
        static Admob instance;
        public event Action<string, string> rewardedVideoEventHandler;
        public string banner;
        public bool videoReady, watchToEnd = true;

        public static Admob Instance()
        {
            return instance ?? (instance = new Admob());
        }

        public void initSDK(string appId, AdProperties properties)
        {
            Console.WriteLine("ads: started for " + appId);
        }

        public void showBannerRelative(string id, AdSize size, int position, int marginY, string instanceName)
        {
            banner = instanceName;
            Console.WriteLine("ads: banner " + id + " shown");
        }

        public void removeAllBanner()
        {
            banner = null;
            Console.WriteLine("ads: banners removed");
        }

        public void loadRewardedVideo(string id)
        {
            videoReady = true;
        }

        public bool isRewardedVideoReady()
        {
            return videoReady;
        }

        public void showRewardedVideo()
        {
            videoReady = false;
            Console.WriteLine("ads: rewarded video plays");
            if (watchToEnd) rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewarded, "");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }
    }
}
