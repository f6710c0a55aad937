// One test a job of shared/jobs.md, played through the scene that host/ builds.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact plays the game through the helpers of Launch: Do sends commands to the scene, each of
/// which must return null; Until runs frames while steering toward an aimed x; and the assertions
/// read the Screen text, the captured console Log, the saved ZPlayerPrefs values and the game's
/// statics. The Launch constructor calls Start, so every fact begins at the main menu with a prefs
/// file of its own, and a later Start relaunches the game while keeping what was saved. Facts that
/// need an empty road call NoTraffic before play, and Crash puts the spawn lanes back. The last
/// fact clears GameObject.all and builds a small scene of its own.
/// </summary>
public class JobTests : Launch
{
    [Fact]
    public void LaunchLoadsTheSettingsSignsInAndStartsTheStoreThenTheAds()
    {
        // GetInt gives 0 for a missing key, so 1 here means the first launch stored each setting
        // itself.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { ZPlayerPrefs.GetInt("music"), ZPlayerPrefs.GetInt("sound"), ZPlayerPrefs.GetInt("controls") });
        Assert.True(gamemanager.musicOn && gamemanager.AudioEffectsOn && gamemanager.SwipControl && googleManager.isLoggedIn);
        Assert.StartsWith("[main menu]", Screen);
        Assert.EndsWith("music playing | banner ad", Screen);
        Assert.Contains("trying to sign in", Log);
        // Store initialization has to be logged before the ads start.
        Assert.True(Log.IndexOf("OnInitialized: PASS") < Log.IndexOf("ads: started"));
        Assert.True(admob.Admob.Instance().isRewardedVideoReady());

        // Saved values are changed and then the game is relaunched: the saved coins show in the
        // count, and adsUnlocked 1 hides the banner.
        ZPlayerPrefs.SetInt("coins", 7);
        ZPlayerPrefs.SetInt("adsUnlocked", 1);
        Start();
        Assert.Equal("you have 7", scene.ui.pizzacount.text);
        Assert.DoesNotContain("banner ad", Screen);
    }

    [Fact]
    public void PlayMovesAndRecyclesTheRoadAndSpawnsEnemyCars()
    {
        Do("play");
        Assert.StartsWith("[game] | score: 0 | x 0", Screen);
        Assert.Equal(20, setup_environment.speed);
        Until(() => Ahead("pizza") != null);
        // Ahead only sees objects with z below -29, so this checks where the first pizza is found
        // ahead of the car.
        Assert.InRange(Ahead("pizza").position.z, -110, -109.5f);
        Assert.InRange(Ahead("enemycar").position.z, -150, -30);
        // Six road pieces are active at once.
        Assert.Equal(6, GameObject.all.FindAll(go => go.activeInHierarchy && go.CompareTag("road")).Count);
        // Every road prefab comes up, the last one too; the car keeps clear of the enemy cars.
        Until(() => GameObject.all.Exists(go => go.activeInHierarchy && go.name == "road B"),
            () => Ahead("enemycar") != null && X(Ahead("enemycar")) < 0 ? 3 : -3);
    }

    [Fact]
    public void TheArrowKeysSteerAndTiltWithinTheRoad()
    {
        // With the default controls, "left" raises the car's x (Toward sends "left" when dx > 0
        // and SwipControl is on), so five frames take the car from about 1 to about 2.
        Do("play", "left 5");
        Assert.InRange(CarX, 1.9f, 2);
        Assert.True(scene.car.transform.rotation.y < 0 && scene.car.cam.transform.rotation.y > 0);
        Assert.Equal(1.3f, scene.car.GetComponent<AudioSource>().pitch);
        Do("left 50", "wait 30");
        // Fifty more frames of "left" stop the car at x 4, and thirty frames with no key bring its
        // tilt back to nearly zero.
        Assert.Equal(4, CarX);
        Assert.InRange(scene.car.transform.rotation.y, -0.001f, 0);
    }

    [Fact]
    public void RoadPiecesAndPassedEnemyCarsScore()
    {
        Do("play");
        Until(() => scene.gm.score > 0);
        // The first frame that scores at all adds 18.
        Assert.Equal(18, scene.gm.score);
        int score = 18, added = 0;
        // Each frame records what the score gained in that frame, until the tutorial panel closes.
        Until(() =>
        {
            added = scene.gm.score - score;
            score = scene.gm.score;
            return !scene.car.tutorialPanel.activeSelf;
        }, () => Ahead("enemycar") == null ? CarX : X(Ahead("enemycar")) + (X(Ahead("enemycar")) > 1.5f ? -2.2f : 2.2f));
        // The gain in the frame where the tutorial closes must be one of these two values.
        Assert.Contains(added, new[] { 48, 66 });
    }

    [Fact]
    public void EightSlicesCompleteAPizza()
    {
        NoTraffic();
        Do("play");
        TakeSlices(7);
        Assert.Contains("<slice 1> | <slice 2> | <slice 3> | <slice 4> | <slice 5> | <slice 6> | <slice 7>", Screen);
        // Splitting on the sound line and taking one away counts how often it occurs: seven slices
        // give seven sounds.
        Assert.Equal(7, Log.Split("sound: slice\n").Length - 1);
        int score = scene.gm.score;
        TakeSlices(1);
        // The eighth slice's frame adds its slice score plus the +500 shown below.
        Assert.InRange(scene.gm.score - score, 600, 618);
        Assert.Contains("sound: pizza complete", Log);
        Assert.Contains("x 1 | Current streak :1 | Best streak :1", Screen);
        Assert.Contains("pizza complete! | +500", Screen);
        Assert.DoesNotContain("<slice", Screen);
        Assert.Equal(22, setup_environment.speed);
        // The spawn interval follows the new speed: 40 / 22, compared to four decimal places.
        Assert.Equal(40 / 22f, scene.spawn.spawnTime, 4);
        // Sixty frames later the "pizza complete!" note and the score popup are gone.
        Do("wait 60");
        Assert.DoesNotContain("pizza complete!", Screen);
        Assert.False(scene.car.UIscore.activeSelf);
    }

    [Fact]
    public void AMissedSliceResetsTheSlices()
    {
        NoTraffic();
        Do("play");
        TakeSlices(1);
        // MissSlice steers to x 4 until the missed-slice panel shows.
        MissSlice();
        Assert.Contains("sound: slice missed", Log);
        Assert.Contains("Current streak :0", Screen);
        Assert.Contains("slice missed!", Screen);
        Assert.DoesNotContain("<slice", Screen);
        Assert.Equal(0, scene.car.slicecount);
        Do("wait 60");
        Assert.DoesNotContain("slice missed!", Screen);
    }

    [Fact]
    public void EnemyCarsDriveFasterGoBackToThePoolAndChangeLaneAfterAStreakOfThree()
    {
        // A single lane at x 20 keeps the enemy car where the car, which cannot pass x 4, never
        // meets it.
        scene.spawn.spawnLoc = new List<Vector3> { new Vector3(20, 0, -150) };
        Do("play");
        Transform enemy = null;
        Until(() => (enemy = Ahead("enemycar")) != null);
        float z = enemy.position.z;
        Do("wait 1");
        // One frame is 0.02 s, the 20 ms the FPS test below reads, so the z moved in one frame
        // divided by 0.02 gives a speed of 30 units a second.
        Assert.Equal(30, (enemy.position.z - z) / 0.02f, 1);
        Until(() => !enemy.gameObject.activeSelf);
        // Once behind the car, the enemy car is deactivated and put back under the pool object.
        Assert.InRange(enemy.position.z, 40, 41);
        Assert.Equal("EZ_PoolManager", enemy.parent.gameObject.name);
        Assert.DoesNotContain("changing lane", Log);

        NoTraffic();
        // Twenty-four slices are three whole pizzas of eight, which makes the best streak 3.
        TakeSlices(24);
        Assert.Equal(3, scene.gm.Max_streak);
        // Enemy cars now spawn at x 0 while the car holds x 4, until a lane change is logged.
        scene.spawn.spawnLoc = new List<Vector3> { new Vector3(0, 0, -150) };
        Until(() => Log.Contains("changing lane"), () => 4);
        Do("wait 30");
        // Cars still on a lane that is a multiple of 20 have not moved. Every car that changed
        // lane must end up at ±2 or ±3.
        var moved = GameObject.all.FindAll(go => go.activeInHierarchy && go.CompareTag("enemycar") && go.transform.position.x % 20 != 0);
        Assert.NotEmpty(moved);
        foreach (GameObject car in moved) Assert.Contains(car.transform.position.x, new[] { 3f, -3f, 2f, -2f });
    }

    [Fact]
    public void ACrashEndsTheGameAndOffersTheVideo()
    {
        Do("play");
        Crash();
        int score = scene.gm.score;
        Assert.Contains("smoke", Screen);
        Assert.Contains("sound: crash", Log);
        Assert.Contains("animation MyCamera: gameover", Log);
        // The final score becomes the saved high score and the leaderboard entry, and no coins are
        // saved.
        Assert.Equal(score, ZPlayerPrefs.GetInt("highscore"));
        Assert.Equal(score, com.google.game.GoogleGame.Instance().leaderboards["LEADERBOARD_HIGHSCORE_ID"]);
        Assert.Equal(0, ZPlayerPrefs.GetInt("coins"));
        Assert.StartsWith("[ads]", Screen);
        Assert.Contains("(video) | (skip)", Screen);
        Assert.Equal(new[] { "Highscore : " + score, "Score : " + score, "X 0", "Best streak :0" },
            new[] { scene.ui.Txt_highscore.text, scene.ui.Txt_score.text, scene.ui.Txt_pizzacollected.text, scene.ui.Txt_streak.text });
    }

    [Fact]
    public void TheVideoCountdownContinuesTheRunOnce()
    {
        NoTraffic();
        Do("play");
        TakeSlices(8);
        Crash();
        // The score and the slice count are kept to compare once the run continues.
        int score = scene.gm.score, streak = scene.car.slice_continue_count;
        Do("wait 125");
        Assert.Contains("<countdown 0.50>", Screen);
        Until(() => scene.ui.game_panel.activeSelf);
        Assert.Contains("ads: rewarded video plays", Log);
        // The run continues with the same score, one pizza, the raised speed of 22, the car back
        // at x 1 and no enemy car or pizza ahead.
        Assert.StartsWith("[game] | score: " + score + " | x 1 |", Screen);
        Assert.Equal(streak, scene.car.slice_continue_count);
        Assert.Equal(22, setup_environment.speed);
        Assert.Equal(1, CarX);
        Assert.Null(Ahead("enemycar"));
        Assert.Null(Ahead("pizza"));
        // The continue is offered only once: a second crash goes straight to "[game over]" instead
        // of "[ads]".
        Crash();
        Assert.StartsWith("[game over]", Screen);
    }

    [Fact]
    public void PauseStopsTimeAndRestartStartsAfresh()
    {
        Do("play", "wait 100", "pause");
        Assert.StartsWith("[pause]", Screen);
        // With timeScale at 0, fifty frames leave the screen unchanged.
        Assert.Equal(0, Time.timeScale);
        string paused = Screen;
        Do("wait 50");
        Assert.Equal(paused, Screen);
        // Pausing again resumes the game, so the screen moves on.
        Do("pause", "wait 50");
        Assert.StartsWith("[game]", Screen);
        Assert.NotEqual(paused, Screen);
        // Restart resets the score both from the pause screen and after skipping the video.
        Do("pause", "restart");
        Assert.StartsWith("[game] | score: 0 |", Screen);
        Assert.Equal(1, Time.timeScale);
        Crash();
        Do("skip", "restart");
        Assert.StartsWith("[game] | score: 0 |", Screen);
        Assert.False(gamemanager.gameOver);
    }

    [Fact]
    public void BackLeavesEachScreen()
    {
        foreach (string screen in new[] { "settings", "shop" })
        {
            Do(screen, "back");
            Assert.StartsWith("[main menu]", Screen);
        }
        // Back on the pause screen resumes the game at full time scale.
        Do("play", "pause", "back");
        Assert.StartsWith("[game]", Screen);
        Assert.Equal(1, Time.timeScale);
        Do("wait 100");
        Crash();
        // Back after game over returns to the menu with the score reset. Back on the main menu
        // stops the engine.
        Do("skip", "back");
        Assert.StartsWith("[main menu]", Screen);
        Assert.Equal(0, scene.gm.score);
        Assert.True(Engine.running);
        Do("back");
        Assert.False(Engine.running);
    }

    [Fact]
    public void SettingsAreSavedAndHoldOnTheNextLaunch()
    {
        Do("settings", "music");
        Assert.DoesNotContain("music playing", Screen);
        Do("sound", "controls");
        // All three settings are toggled off or flipped, and the car still stands at x 1.0.
        Assert.Equal("[settings] | (music) | <music off> | (sound) | <sound off> | (controls) | <swipe flipped>\ncar x 1.0 | banner ad", Screen);
        // Relaunching keeps the three settings, which are read back from the saved values.
        Start();
        Do("settings");
        Assert.StartsWith("[settings] | (music) | <music off> | (sound) | <sound off> | (controls) | <swipe flipped>", Screen);
        Assert.False(gamemanager.AudioEffectsOn || gamemanager.musicOn || gamemanager.SwipControl);
        Assert.False(scene.car.GetComponent<AudioSource>().enabled);
        Do("back", "play", "left 5");
        // With the controls flipped, "left" now lowers x, taking the car from 1 to near 0, which
        // is the reverse of the steering test.
        Assert.InRange(CarX, 0, 0.1f);
        Crash();
        // With sound off, nothing logs a sound from the last "play game" onward.
        Assert.DoesNotContain("sound:", Log.Substring(Log.LastIndexOf("play game")));
        Do("skip", "back", "settings", "sound", "music");
        Assert.EndsWith("music playing | banner ad", Screen);
    }

    [Fact]
    public void TheShopSellsNoAdsThroughTheStoreOnly()
    {
        ZPlayerPrefs.SetInt("coins", 1000);
        Do("shop");
        Assert.StartsWith("[shop] | you have 1000 | (buy) | (buycoins, off) | (restore)", Screen);
        Do("buy");
        // The stub declines every purchase the game starts, so no success text appears.
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'noads', PurchaseFailureReason: PaymentDeclined", Log);
        Assert.DoesNotContain("Purchase", scene.ui.purchaseSuccessful.text);
        // A completed coins100 purchase is reported as a failure, and the banner stays.
        UnityEngine.Purchasing.UnityPurchasing.CompletePurchase("coins100");
        Assert.Contains("Purchase Falied ! try again later", Screen);
        Assert.Contains("banner ad", Screen);
        // Only a completed noads purchase succeeds: it hides the banner, saves adsUnlocked and
        // unlocks the achievement.
        UnityEngine.Purchasing.UnityPurchasing.CompletePurchase("noads");
        Assert.Contains("Purchase Successfull !", Screen);
        Assert.DoesNotContain("banner ad", Screen);
        Assert.Equal(1, ZPlayerPrefs.GetInt("adsUnlocked"));
        Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER", com.google.game.GoogleGame.Instance().unlocked);
        ZPlayerPrefs.SetInt("coins", 1001);
        Do("back", "shop", "buycoins");
        // scene.Do is called directly because this command returns a message, which Do would
        // reject.
        Assert.Equal("buy is not available", scene.Do("buy"));
    }

    [Fact]
    public void RestoreAsksTheStoreOnAppleOnly()
    {
        Do("shop", "restore");
        // Restore is refused on the default LinuxPlayer platform. On IPhonePlayer it reaches the
        // stub's RestoreTransactions, which answers true.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Log);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("restore");
        Assert.Contains("RestorePurchases continuing: True", Log);
    }

    [Fact]
    public void SocialButtonsRateShareAndShowTheBoards()
    {
        // The high score is saved before the relaunch so that the share text carries 321.
        ZPlayerPrefs.SetInt("highscore", 321);
        Start();
        Do("rate", "share", "leaderboard", "achievements");
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.pizzatruck", Log);
        Assert.Contains("currentActivity.startActivity: android.content.Intent setAction(android.content.Intent.ACTION_SEND) "
            + "setType(text/plain) putExtra(android.content.Intent.EXTRA_SUBJECT, Download Pizza Truck !) "
            + "putExtra(android.content.Intent.EXTRA_TEXT, Hey I scored 321 can you beat my score", Log);
        // The leaderboard and achievement lists are empty in a fresh run.
        Assert.Contains("leaderboards: \n", Log);
        Assert.Contains("achievements: unlocked ; steps \n", Log);
    }

    [Fact]
    public void TheFpsDisplayShowsTheSmoothedFrameTime()
    {
        Do("play", "wait 200");
        // After 200 frames of 20 ms each, the smoothed display reads 20 ms, which is 50 fps.
        Assert.Equal("20.0 ms (50 fps)", Object.FindObjectOfType<FPSDisplay>().fpsT.text);
    }

    [Fact]
    public void DebugscriptLogsOnlyWhileDebugIsOn()
    {
        debugscript debug = new GameObject("debug").AddComponent<debugscript>();
        // Nothing is logged while debugON is false.
        debug.debug("hidden");
        debug.debugON = true;
        debug.debug("shown");
        Assert.DoesNotContain("hidden", Log);
        Assert.Contains("shown", Log);
    }

    /// <summary>In a small scene of its own: the pool, the road layer and its prefabs.</summary>
    [Fact]
    public void EnvironmentLaysFourPiecesWithBuildingsAndAPizzaOnceStarted()
    {
        // Clearing GameObject.all leaves only the objects built below.
        GameObject.all.Clear();
        Transform prefabs = new GameObject("prefabs").transform;
        // The prefab parent is inactive, so the prefabs are not activeInHierarchy and are not
        // counted as road pieces.
        prefabs.gameObject.SetActive(false);
        Transform road = Part("road", prefabs, 10), building = Part("building", prefabs, 3), pizza = Part("pizza", prefabs, 1);
        // The holder becomes the road prefab's second child, after the mesh, which is why
        // GetChild(1) finds it below.
        new GameObject("holder").transform.SetParent(road);
        new GameObject("pool").AddComponent<EZ_Pooling.EZ_PoolManager>();
        environment env = new GameObject("environment").AddComponent<environment>();
        env.road = road;
        env.buildings = new[] { building };
        env.pizza = pizza;
        scene.Frames(1);
        GameObject[] pieces = GameObject.all.FindAll(go => go.name == "road" && go.activeInHierarchy).ToArray();
        // Four road pieces are laid 29/3 apart, the last one at -29.
        Assert.Equal(new[] { 0f, -29f / 3, -58f / 3, -29f }, System.Array.ConvertAll(pieces, go => go.transform.position.z));
        // Every piece but the first gets two buildings in its holder, both at local x 9, and no
        // children beyond the mesh and the holder.
        foreach (GameObject piece in pieces[1..])
        {
            Transform holder = piece.transform.GetChild(1);
            Assert.Equal(new[] { 9f, 9f }, new[] { holder.GetChild(0).localPosition.x, holder.GetChild(1).localPosition.x });
            Assert.Equal(2, piece.transform.childCount);
        }
        // Only once the game has started does spawnRoad place a pizza, which lands at z -70.
        gamemanager.gameStarted = true;
        env.spawnRoad();
        Assert.Equal(-70, GameObject.all.Find(go => go.name == "pizza" && go.activeInHierarchy).transform.position.z);
    }

    /// <summary>
    /// Builds a prefab under prefabs with a child mesh whose Renderer bounds give the prefab its
    /// length along z.
    /// </summary>
    static Transform Part(string name, Transform prefabs, float length)
    {
        Transform part = new GameObject(name).transform, mesh = new GameObject("mesh").transform;
        part.SetParent(prefabs);
        mesh.SetParent(part);
        mesh.gameObject.AddComponent<Renderer>().bounds.size = new Vector3(1, 1, length);
        return part;
    }
}
