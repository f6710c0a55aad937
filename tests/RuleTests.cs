// The rules and branches that the jobs rest on, related cases together.
using Xunit;

/// <summary>
/// Each test drives the game through the inherited Start, Do, Crash and slice helpers, then checks
/// the Screen text, the Log and saved ZPlayerPrefs values.
/// </summary>
public class RuleTests : Launch
{
    [Fact]
    public void SavedSettingsOverrideTheFirstLaunchDefaults()
    {
        // The prefs are written before the explicit Start call so that Start reads them instead of
        // applying first-launch values.
        ZPlayerPrefs.SetInt("music", 1);
        ZPlayerPrefs.SetInt("sound", 0);
        ZPlayerPrefs.SetInt("controls", 0);
        Start();
        // Sound 0 and controls 0 must both come out false, while music 1 must turn music on.
        Assert.False(gamemanager.AudioEffectsOn || gamemanager.SwipControl);
        Assert.True(gamemanager.musicOn);
        Do("settings");
        Assert.Equal("[settings] | (music) | <music on> | (sound) | <sound off> | (controls) | <swipe flipped>\ncar x 1.0 | banner ad", Screen);
    }

    [Fact]
    public void TheContinueOfferNeedsAReadyVideoAndAWatchedOne()
    {
        Do("play");
        Crash();
        Do("skip");
        Assert.StartsWith("[game over]", Screen);

        Do("restart");
        Crash();
        // Here the video is ready but not watched to the end, so the continue falls through to
        // game over.
        admob.Admob.Instance().watchToEnd = false;
        Do("video");
        Assert.StartsWith("[game over]", Screen);
        Assert.Contains("skipping game....", Log);

        Do("restart");
        Crash();
        // Clearing readiness after the crash means the wait ends at game over without the ad.
        admob.Admob.Instance().videoReady = false;
        Do("wait 250");
        Assert.StartsWith("[game over]", Screen);
        Assert.Contains("not showing video ad", Log);

        Do("restart");
        // Clearing readiness before the crash means the game over screen appears straight away.
        admob.Admob.Instance().videoReady = false;
        Crash();
        Assert.StartsWith("[game over]", Screen);
    }

    [Fact]
    public void APizzaCountMilestoneStepsOncePerGameOver()
    {
        ZPlayerPrefs.SetInt("coins", 600);
        Do("play");
        Crash();
        // The count goes 50, then 100, and the achievement shows 2 steps, so each game over steps
        // it once.
        Assert.Equal(50, ZPlayerPrefs.GetInt("pizzaCollected"));
        Do("skip", "restart");
        Crash();
        Assert.Equal(100, ZPlayerPrefs.GetInt("pizzaCollected"));
        Assert.Equal(2, com.google.game.GoogleGame.Instance().achievementSteps["ACHIEVEMENT_PIZZA_COLLECTED_ID"]);
    }

    [Fact]
    public void LifetimeCoinsAddEveryGameOfARunWithOrWithoutAContinue()
    {
        ZPlayerPrefs.SetInt("coins", 5);
        Start();
        // With no traffic, the car crashes only when Crash is called.
        NoTraffic();
        Do("play");
        TakeSlices(8);
        Crash();
        // The 8 slices make one pizza, so coins go from 5 to 6.
        Assert.Equal(6, ZPlayerPrefs.GetInt("coins"));
        Do("video");
        Assert.Contains("| x 1 |", Screen);
        Crash();
        Assert.Equal(6, ZPlayerPrefs.GetInt("coins"));
        Assert.Equal("X 1", scene.ui.Txt_pizzacollected.text);
        Do("restart");
        Crash();
        Assert.Equal(6, ZPlayerPrefs.GetInt("coins"));
        // A restart resets the shown pizza count, and coins stay at 6.
        Assert.Equal("X 0", scene.ui.Txt_pizzacollected.text);
        Do("skip", "back", "shop");
        Assert.StartsWith("[shop] | you have 6", Screen);
    }

    [Fact]
    public void TheStreakGrowsWithPizzasInARowAndTheBestOutlivesAMiss()
    {
        NoTraffic();
        Do("play");
        TakeSlices(16);
        // Two pizzas of 8 slices give a streak of 2, and the bonus is 500 per streak step: streak
        // 2 shows +1000 and streak 1 shows +500.
        Assert.Contains("| +1000 |", Screen);
        Assert.Contains("Current streak :2 | Best streak :2", Screen);
        MissSlice();
        Assert.Contains("Current streak :0 | Best streak :2", Screen);
        TakeSlices(8);
        Assert.Contains("Current streak :1 | Best streak :2", Screen);
        Assert.Contains("| +500 |", Screen);
    }

    [Fact]
    public void SpeedStopsGrowingAt40()
    {
        NoTraffic();
        Do("play");
        // 80 slices make 10 pizzas, which already reach the speed cap of 40 and a spawn time of 1.
        TakeSlices(80);
        Assert.Equal(40, setup_environment.speed);
        Assert.Equal(1, scene.spawn.spawnTime);
        TakeSlices(8);
        Assert.Equal(40, setup_environment.speed);
        // An 11th pizza raises the streak, but the speed stays at 40.
        Assert.Equal("Current streak :11", scene.car.current_streak.text);
    }
}
