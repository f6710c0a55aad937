// The game's scene, built in code as the Unity scene would hold it, with the buttons and keys a player
// uses as typed commands, and what the screen shows as a few lines of text.
using System;
using System.Collections.Generic;
using System.Text;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public const string Commands = "play, left N, right N, wait N, pause, back, restart, settings, music, sound, controls, "
        + "shop, buy, buycoins, restore, video, skip, rate, share, leaderboard, achievements, quit";
    public gamemanager gm;
    public UImanager ui;
    public carcontrol car;
    public enemyspawn spawn;
    Transform canvas;
    List<(string command, Button button, Action click)> buttons = new List<(string, Button, Action)>();

    public Scene()
    {
        // Prefabs sit under an inactive holder, so that they are not part of the running scene.
        Transform prefabs = Make("prefabs", null).transform;
        prefabs.gameObject.SetActive(false);
        GameObject[] roads = { Road("road A", prefabs), Road("road B", prefabs) };
        GameObject pizza = Make("pizza", prefabs);
        pizza.tag = "pizza";
        Box(pizza, 1, 1, true);
        Transform[] enemies = { Enemy("enemy car A", prefabs), Enemy("enemy car B", prefabs) };

        GameObject pool = Make("EZ_PoolManager", null);
        EZ_PoolManager poolManager = pool.AddComponent<EZ_PoolManager>();
        poolManager.prefabs = enemies;
        poolManager.preload = 5;

        GameObject cam = Make("MyCamera", null, new Vector3(0, 3, -24));
        cam.AddComponent<Animator>();

        GameObject carObject = Make("car", null, new Vector3(1, 0, -32));
        car = carObject.AddComponent<carcontrol>();
        carObject.AddComponent<AudioSource>();
        Box(carObject, 1.6f, 4, false);
        Make("body", carObject.transform);
        Make("wheels", carObject.transform);
        Make("pickup", carObject.transform).AddComponent<ParticleSystem>();
        car.smoke = Make("smoke", null, new Vector3(1, 0, -32));
        car.cam = cam;

        GameObject music = Make("music", null);
        music.AddComponent<AudioSource>();

        GameObject managers = Make("managers", null);
        gm = managers.AddComponent<gamemanager>();
        gm.car = carObject.transform;
        gm.MyCamera = cam;
        gm.ezpoolmanager = pool.transform;
        managers.AddComponent<AudioSource>();
        managers.AddComponent<Soundmanager>().clip = Array.ConvertAll(
            new[] { "pizza complete", "slice", "crash", "spare", "slice missed" }, name => new AudioClip(name));
        googleManager google = managers.AddComponent<googleManager>();
        google.AppId = "app-id";
        google.BannerID = "banner-id";
        google.InterstitialID = "interstitial-id";
        google.VideoAdsID = "video-id";
        Purchaser purchaser = managers.AddComponent<Purchaser>();
        spawn = managers.AddComponent<enemyspawn>();
        spawn.car = enemies;
        spawn.spawnTime = 5;
        spawn.ezpoolmanager = pool.transform;
        spawn.spawnLoc = new List<Vector3>();
        foreach (int lane in new[] { -3, -1, 1, 3 }) spawn.spawnLoc.Add(new Vector3(lane, 0, -150));
        setup_environment environment = managers.AddComponent<setup_environment>();
        environment.road = roads;
        environment.pizza = pizza.transform;
        FPSDisplay fps = managers.AddComponent<FPSDisplay>();
        ui = managers.AddComponent<UImanager>();
        ui.car = carObject;
        ui.MusicSource = music;
        ui.ezpoolmanager = pool.transform;

        canvas = Make("Canvas", null).transform;
        Transform menu = Panel("main menu", out ui.Mainmenu_panel), game = Panel("game", out ui.game_panel),
            pause = Panel("pause", out ui.Pause_panel), ads = Panel("ads", out ui.ads_panel),
            over = Panel("game over", out ui.Gameover_panel), settings = Panel("settings", out ui.settings_panel),
            shop = Panel("shop", out ui.shop_panel);
        menu.gameObject.SetActive(true);
        Button("play", menu, ui.btn_playgame);
        Button("settings", menu, () => Open(settings));
        Button("shop", menu, () => { Open(shop); ui.setup_buypanel(); });
        Button("rate", menu, ui.rateus_btn);
        Button("share", menu, ui.btn_share);
        Button("leaderboard", menu, google.btn_ShowLeaderboard);
        Button("achievements", menu, ui.btn_showAchievement);

        gm.scoreT = Label("score", game, "score: 0");
        gm.coinT = Label("coins", game, "x 0");
        car.current_streak = Label("current streak", game, "Current streak :0");
        car.best_streak = Label("best streak", game, "Best streak :0");
        fps.fpsT = Label("fps", game, "");
        car.pizza_image = Make("pizza slices", game).transform;
        for (int i = 1; i <= 7; i++) Make("slice " + i, car.pizza_image).AddComponent<Image>().gameObject.SetActive(false);
        car.UIpizza = Popup("pizza_anim", game, "pizza complete!");
        car.UIscore = Popup("scoreInc", game, "");
        car.UIslicemissed = Popup("slicemissed", game, "slice missed!");
        car.tutorialPanel = Label("tutorial", game, "hold left or right to steer").gameObject;
        Button("pause", game, () => { ui.PauseGame(); ui.Pause_panel.SetActive(true); });

        Button("pause", pause, () => { ui.PauseGame(); ui.Pause_panel.SetActive(false); });
        Button("restart", pause, () => { ui.restartgame(true); ui.Pause_panel.SetActive(false); });

        ui.AdCounter_img = Make("countdown", ads).AddComponent<Image>();
        Button("video", ads, ui.btn_ShowVideoAd);
        Button("skip", ads, ui.skipad);

        ui.Txt_highscore = Label("highscore", over, "");
        ui.Txt_score = Label("score", over, "");
        ui.Txt_pizzacollected = Label("pizzas", over, "");
        ui.Txt_streak = Label("streak", over, "");
        Button("restart", over, () => ui.restartgame(false));

        ui.MusicBtn = Icons(Button("music", settings, ui.musicSettings).gameObject, "music off", "music on");
        ui.SoundBtn = Icons(Button("sound", settings, ui.soundSettings).gameObject, "sound off", "sound on");
        ui.swipeControl_image = Make("swipe", Button("controls", settings, ui.swipcontrols).transform).AddComponent<Image>();

        ui.pizzacount = Label("pizza count", shop, "");
        ui.iap_btn = Button("buy", shop, ui.btn_buyiap);
        ui.btn_buyInGame = Button("buycoins", shop, () => { });
        ui.purchaseSuccessful = Label("purchase", shop, "");
        Button("restore", shop, purchaser.RestorePurchases);

        Engine.Load();
        Engine.Step();
    }

    static GameObject Make(string name, Transform parent, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>Box colliders are 2 high, so that everything on the road meets.</summary>
    static void Box(GameObject go, float width, float length, bool trigger)
    {
        Collider box = go.AddComponent<Collider>();
        box.size = new Vector3(width, 2, length);
        box.isTrigger = trigger;
    }

    /// <summary>A road piece: setup_environment reads its length from the renderer at child 0's child's
    /// child (9 times that size); the piece's trigger meets the car once as it passes.</summary>
    static GameObject Road(string name, Transform prefabs)
    {
        GameObject road = Make(name, prefabs);
        road.tag = "road";
        road.AddComponent<despawnRoad>();
        Box(road, 10, 1, true);
        Transform model = Make("model", Make("road", road.transform).transform).transform;
        Make("mesh", model).AddComponent<Renderer>().bounds.size = new Vector3(1.2f, 0.1f, 4);
        Make("props", road.transform);
        return road;
    }

    /// <summary>An enemy car: a solid box the player's car crashes into, and a wider but shorter trigger
    /// that scores a pass in the next lane (a car that crashes stops before it reaches the trigger).</summary>
    static Transform Enemy(string name, Transform prefabs)
    {
        GameObject enemy = Make(name, prefabs);
        enemy.tag = "enemycar";
        enemy.AddComponent<enemycars>();
        Box(enemy, 1.6f, 4, false);
        Box(enemy, 4.4f, 1, true);
        return enemy.transform;
    }

    Transform Panel(string name, out GameObject panel)
    {
        panel = Make(name, canvas);
        panel.SetActive(false);
        return panel.transform;
    }

    void Open(Transform panel)
    {
        ui.Mainmenu_panel.SetActive(false);
        panel.gameObject.SetActive(true);
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A popup whose one-second clip calls deactive_pizza at its end.</summary>
    static GameObject Popup(string name, Transform parent, string text)
    {
        GameObject popup = Label(name, parent, text).gameObject;
        Animator animator = popup.AddComponent<Animator>();
        animator.clipEndEvent = "deactive_pizza";
        popup.AddComponent<animevents>();
        popup.SetActive(false);
        return popup;
    }

    static GameObject Icons(GameObject button, string off, string on)
    {
        Make(off, button.transform).AddComponent<Image>();
        Make(on, button.transform).AddComponent<Image>();
        return button;
    }

    Button Button(string command, Transform panel, Action click)
    {
        Button button = Make(command, panel).AddComponent<Button>();
        buttons.Add((command, button, click));
        return button;
    }

    /// <summary>Runs one typed command; says why when it cannot be done.</summary>
    public string Do(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        int frames;
        if (words.Length < 2 || !int.TryParse(words[1], out frames)) frames = 1;
        switch (words[0])
        {
            case "left": return Hold(KeyCode.LeftArrow, frames, Input.held);
            case "right": return Hold(KeyCode.RightArrow, frames, Input.held);
            case "back": return Hold(KeyCode.Escape, 1, Input.down);
            case "wait":
                Frames(frames);
                return null;
        }
        var shown = buttons.Find(b => b.command == words[0] && b.button.gameObject.activeInHierarchy);
        if (shown.button == null)
            return buttons.Exists(b => b.command == words[0]) ? "no " + words[0] + " button on this screen" : "unknown command: " + words[0];
        if (!shown.button.interactable) return words[0] + " is not available";
        shown.click();
        Frames(1);
        return null;
    }

    string Hold(KeyCode key, int frames, HashSet<KeyCode> keys)
    {
        keys.Add(key);
        Frames(frames);
        keys.Clear();
        return null;
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count && Engine.running; i++) Engine.Step();
    }

    /// <summary>The open panels with their texts, images and buttons, then the road near the car.</summary>
    public string Screen()
    {
        var screen = new StringBuilder();
        foreach (Transform panel in canvas)
            if (panel.gameObject.activeSelf)
            {
                screen.Append("[" + panel.gameObject.name + "]");
                Show(panel, screen);
                screen.AppendLine();
            }
        screen.Append("car x " + gm.car.position.x.ToString("0.0"));
        foreach (GameObject go in GameObject.all)
        {
            Vector3 p = go.transform.position;
            if (go.activeInHierarchy && (go.CompareTag("pizza") || go.CompareTag("enemycar")) && p.z > -160 && p.z < 0)
                screen.Append(" | " + (go.CompareTag("pizza") ? "pizza" : "enemy") + " " + p.x.ToString("0.0") + ", " + p.z.ToString("0"));
        }
        if (car.smoke.activeSelf) screen.Append(" | smoke");
        if (ui.MusicSource.activeSelf) screen.Append(" | music playing");
        if (admob.Admob.Instance().banner != null) screen.Append(" | banner ad");
        return screen.ToString();
    }

    static void Show(Transform parent, StringBuilder screen)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf) continue;
            Text text = child.GetComponent<Text>();
            Image image = child.GetComponent<Image>();
            Button button = child.GetComponent<Button>();
            if (text != null && text.text != "") screen.Append(" | " + text.text);
            if (image != null)
                screen.Append(" | <" + child.gameObject.name + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("0.00") : "")
                    + (image.rectTransform.localScale.y < 0 ? " flipped" : "") + ">");
            if (button != null) screen.Append(" | (" + child.gameObject.name + (button.interactable ? ")" : ", off)"));
            Show(child, screen);
        }
    }
}
