/*
 * Drives the game's screen flow by switching between the main menu, game, pause, settings, shop,
 * game-over and rewarded-ad panels. It reads and writes static flags on gamemanager: gameStarted,
 * gameOver, GamePaused, musicOn, AudioEffectsOn and SwipControl. Start applies those flags to the
 * toggle buttons and audio, and the toggle handlers flip them and persist 0 or 1 to ZPlayerPrefs.
 * On game over, gameover either opens the ad panel, whose countdown in Update then shows a video
 * ad or falls back to skipad, or goes straight to the game-over panel.
 */
using EZ_Pooling;

using UnityEngine;
using UnityEngine.UI;

public class UImanager : MonoBehaviour
{
    public GameObject Mainmenu_panel;
    public GameObject Gameover_panel;
    public GameObject Pause_panel;
    public GameObject ads_panel;
    public GameObject game_panel;
    public GameObject settings_panel;
    public GameObject shop_panel;    
    /// <summary>
    /// While true, Update runs the ad countdown; gameover sets it, and skipad, continuegame and the
    /// end of the countdown clear it.
    /// </summary>
    public bool adtimer_counting=false;
    public Image AdCounter_img;
    public Text Txt_highscore;
    public Text Txt_score;
    public Text Txt_streak;
    public Text Txt_pizzacollected;
    public Transform ezpoolmanager;
    public Sprite[] music;
    public Sprite[] sound;
    public GameObject SoundBtn;
    public GameObject MusicBtn;
    public GameObject MusicSource;
    public GameObject car;
    AudioSource carAudio;
    public Image swipeControl_image;
    googleManager googleManager;
    gamemanager GameManager;
    carcontrol cr;
    public Text pizzacount;
    /// <summary>
    /// Seconds left before the ad is shown. btn_playgame and continuegame reset it to 5, the same
    /// span the fill in Update divides by.
    /// </summary>
    public float AdTimeCounter = 5f;
    public Button iap_btn,btn_buyInGame;
    public Text purchaseSuccessful;
 	void Start()
	{
        // The coin text is only set when the key exists; otherwise it keeps the text it already
        // has.
        if(ZPlayerPrefs.HasKey("coins"))
        {
            pizzacount.text = "you have "+ZPlayerPrefs.GetInt("coins");
        }
        // Update, gameover and the button handlers use these cached objects directly, so they must
        // be in the scene when Start runs.
        cr = FindObjectOfType<carcontrol>();
     	GameManager = FindObjectOfType<gamemanager>();
        googleManager = FindObjectOfType<googleManager>();
        carAudio = car.GetComponent<AudioSource>();
 		Mainmenu_panel.SetActive(true);
 		game_panel.SetActive(false);
        ads_panel.SetActive(false);
        adtimer_counting=false;
        // On each toggle button, child 1 is shown when the setting is on and child 0 when it is
        // off; exactly one of them is active.
        if(gamemanager.musicOn)
        {
            MusicSource.SetActive(true);
            MusicBtn.transform.GetChild(0).gameObject.SetActive(false);
            MusicBtn.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            MusicSource.SetActive(false);
            MusicBtn.transform.GetChild(0).gameObject.SetActive(true);
            MusicBtn.transform.GetChild(1).gameObject.SetActive(false);            
        }
        // Music plays only when both music and sound effects are on, so disabling effects also
        // turns the music source off whatever musicOn holds.
        if(gamemanager.AudioEffectsOn)
        {
            carAudio.enabled =true;
                if(gamemanager.musicOn)
                {
                    MusicSource.SetActive(true);
                }
                SoundBtn.transform.GetChild(0).gameObject.SetActive(false);
                SoundBtn.transform.GetChild(1).gameObject.SetActive(true);                
        }
        else
        {
            carAudio.enabled =false;
            MusicSource.SetActive(false);            
            SoundBtn.transform.GetChild(0).gameObject.SetActive(true);
            SoundBtn.transform.GetChild(1).gameObject.SetActive(false);            
        }
        // The swipe image is flipped vertically (y scale -1) to show that swipe control is off.
        if(gamemanager.SwipControl)
        {
            swipeControl_image.rectTransform.localScale = new Vector3(1,1,1);
        }
        else
        {
            swipeControl_image.rectTransform.localScale = new Vector3(1,-1,1);
        }
	}
    void Update()
    {
        
        if(adtimer_counting)
        {
            // Counts down the frame time; the radial fill runs from full to empty over the 5
            // seconds, e.g. 2.5 s left gives fillAmount 0.5.
            AdTimeCounter -= Time.deltaTime;
            AdCounter_img.fillAmount = AdTimeCounter / 5f;           
            // When the countdown ends and showVideoAds returns true, the car's smoke is hidden;
            // when it returns false, skipad opens the game-over panel. In both cases the ad panel
            // closes and counting stops, so this block runs once per countdown.
            if (AdTimeCounter <= 0)
            {               
                if(googleManager.showVideoAds())
                {
                    cr.smoke.SetActive(false);
                    Debug.Log("showing video ad");
                }
                else
                {
                    Debug.Log("not showing video ad");
                    skipad();
                }
                Debug.Log("showing video ad..");
                ads_panel.SetActive(false);
                adtimer_counting = false;
            }            
        }
        // Escape acts as a back button. On the main menu it quits, and on the pause panel it calls
        // PauseGame, which toggles the pause state, then hides that panel. From settings, shop or
        // game-over it returns to the main menu and resets the game data.
        if (Input.GetKeyDown(KeyCode.Escape) )
			{
				if(Mainmenu_panel.activeSelf)
				{
					Debug.Log("Exitting application");
					Application.Quit();
				}
				else if( Pause_panel.activeSelf)
				{
					PauseGame();
					Pause_panel.SetActive(false);
				}
				else if(settings_panel.activeSelf || shop_panel.activeSelf || Gameover_panel.activeSelf)
				{
					settings_panel.SetActive(false);
					shop_panel.SetActive(false);
					game_panel.SetActive(false);
					Mainmenu_panel.SetActive(true);
					Pause_panel.SetActive(false);
					Gameover_panel.SetActive(false);
					FindObjectOfType<gamemanager>().resetAlldata(false);
				}
			}
       
    }
    /// <summary>
    /// Starts a fresh run: it sets the static state flags, clears the enemies, resets the game
    /// data, restores time scale 1 in case a pause left it at 0, and rearms the ad countdown.
    /// </summary>
    public void btn_playgame()
 	{
 		game_panel.SetActive(true);
 		Mainmenu_panel.SetActive(false);
 		gamemanager.gameStarted=true;
 		gamemanager.gameOver=false;
 		gamemanager.GamePaused=false;
 		FindObjectOfType<enemyspawn>().despawnEnemies();
 		FindObjectOfType<gamemanager>().resetAlldata(false);
 		Debug.Log("play game");
 		Time.timeScale=1;
        AdTimeCounter = 5f;
 			
 	}
    /// <summary>
    /// Resumes the run after game over without calling resetAlldata, so the current game data is
    /// kept; it only resets the countdown, the flags and the panels.
    /// </summary>
    public void continuegame()
    {
        AdTimeCounter = 5f;
        adtimer_counting = false;
        gamemanager.gameOver=false;
        gamemanager.GamePaused=false;
        gamemanager.gameStarted=true;
        Gameover_panel.SetActive(false);
        game_panel.SetActive(true);
        ads_panel.SetActive(false);
    }
    public void btn_ShowVideoAd()
    {
        cr.smoke.SetActive(false);
        googleManager.showVideoAds();
    }
    /// <summary>
    /// Fills the result texts, taking the high score from ZPlayerPrefs and the score, coins and
    /// best streak from gamemanager. The ad panel opens only when a rewarded video is ready and
    /// googleManager.adused is false; otherwise skipad shows the game-over panel at once.
    /// </summary>
    public void gameover()
 	{
        
        game_panel.SetActive(false);
        Txt_highscore.text = "Highscore : "+ZPlayerPrefs.GetInt("highscore").ToString();
        Txt_score.text = "Score : "+FindObjectOfType<gamemanager>().score.ToString();
        Txt_pizzacollected.text = "X "+GameManager.current_game_coin.ToString();
        Txt_streak.text = "Best streak :"+GameManager.Max_streak.ToString();
        if (admob.Admob.Instance().isRewardedVideoReady() && !googleManager.adused)
        {
            ads_panel.SetActive(true);
            adtimer_counting = true;
            game_panel.SetActive(false);
            Gameover_panel.SetActive(false);
        }
        else
        {
            skipad();
        }
    }
    /// <summary>
    /// The shared path to the game-over panel, used by gameover, by a failed ad at the end of the
    /// countdown, and by the skip button.
    /// </summary>
    public void skipad()
    {
        ads_panel.SetActive(false);
        Gameover_panel.SetActive(true);
        adtimer_counting = false;
    }
    /// <summary>
    /// For each active pooled object tagged "road" that has more than two children, its third child
    /// (index 2) is despawned back to the pool. isPause picks what else is cleared: false clears
    /// gameOver and hides the game-over panel, and true unpauses and restores time scale 1.
    /// </summary>
    public void restartgame(bool isPause)
 	{
 		game_panel.SetActive(true);
 		FindObjectOfType<enemyspawn>().despawnEnemies();
 		foreach(Transform trans in ezpoolmanager)
		{
			if(trans.CompareTag("road") && trans.gameObject.activeSelf)
			{
				if(trans.childCount>2)
				{
					EZ_PoolManager.Despawn(trans.GetChild(2));
				}
			}
		}
        FindObjectOfType<gamemanager>().resetAlldata(false);
        if (!isPause)
        {
            Gameover_panel.SetActive(false);
            gamemanager.gameOver = false;
        }
        else
        {
            gamemanager.GamePaused=false;
            Time.timeScale=1;
        }
        
 	}

    /// <summary>
    /// Toggles the pause state. Time scale 0 freezes everything driven by Time.deltaTime, and the
    /// game panel is hidden while paused.
    /// </summary>
    public void PauseGame()
    {
        if (!gamemanager.GamePaused)
        {
            Time.timeScale = 0;
            gamemanager.GamePaused = true;
            game_panel.SetActive(false);
        }
        else
        {
            Time.timeScale = 1f;
            gamemanager.GamePaused = false;
            game_panel.SetActive(true);
        }
    }

    /// <summary>
    /// Flips musicOn and stores 0 or 1 under "music". Turning music on starts the music source only
    /// if sound effects are also on.
    /// </summary>
    public void musicSettings()
    {
        if(gamemanager.musicOn)
        {
            MusicBtn.transform.GetChild(0).gameObject.SetActive(true);
            MusicBtn.transform.GetChild(1).gameObject.SetActive(false);
            ZPlayerPrefs.SetInt("music",0);
            gamemanager.musicOn = false;
            MusicSource.SetActive(false);
        }
        else
        {
            MusicBtn.transform.GetChild(0).gameObject.SetActive(false);
            MusicBtn.transform.GetChild(1).gameObject.SetActive(true);
            ZPlayerPrefs.SetInt("music",1);
            gamemanager.musicOn = true;
            if(gamemanager.AudioEffectsOn)
            {
                MusicSource.SetActive(true);
            }
            
        }
    }
    /// <summary>
    /// Flips AudioEffectsOn and stores 0 or 1 under "sound". Turning effects off silences both the
    /// car and the music, and turning them on restores the music only if musicOn is set.
    /// </summary>
    public void soundSettings()
    {
        
        if(gamemanager.AudioEffectsOn)
        {
            SoundBtn.transform.GetChild(0).gameObject.SetActive(true);
            SoundBtn.transform.GetChild(1).gameObject.SetActive(false);
            ZPlayerPrefs.SetInt("sound",0);
            gamemanager.AudioEffectsOn = false;
            carAudio.enabled =false;
            MusicSource.SetActive(false);
        }
        else
        {
            SoundBtn.transform.GetChild(0).gameObject.SetActive(false);
            SoundBtn.transform.GetChild(1).gameObject.SetActive(true);
            ZPlayerPrefs.SetInt("sound",1);
            gamemanager.AudioEffectsOn = true;
            carAudio.enabled =true;
            if(gamemanager.musicOn)
            {
                MusicSource.SetActive(true);
            }
            
        }     
    }
    /// <summary>
    /// Flips SwipControl, mirrors the image scale used in Start, and stores 0 or 1 under
    /// "controls".
    /// </summary>
    public void swipcontrols()
    {
        if(gamemanager.SwipControl)
        {     
            swipeControl_image.rectTransform.localScale = new Vector3(1,-1,1);
            gamemanager.SwipControl = false;
            ZPlayerPrefs.SetInt("controls", 0);
        }
        else
        {
            swipeControl_image.rectTransform.localScale = new Vector3(1,1,1);
            gamemanager.SwipControl = true;
            ZPlayerPrefs.SetInt("controls", 1);
        }
    }
    /// <summary>
    /// Opens the store page for this app, built from Application.identifier.
    /// </summary>
    public void rateus_btn()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        Debug.Log(Application.identifier);
    }
    /// <summary>
    /// Builds an Android ACTION_SEND intent of type text/plain carrying the subject and body, then
    /// starts it from Unity's current activity; it relies on AndroidJavaClass, so it works only on
    /// Android.
    /// </summary>
    public void shareText(string share_subject, string share_body)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), share_subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), share_body);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
    /// <summary>
    /// The share body includes gamemanager's highscore field and the store page for this app.
    /// </summary>
    public void btn_share()
    {
        gamemanager gm = FindObjectOfType<gamemanager>();
        shareText("Download Pizza Truck !","Hey I scored "+gm.highscore+" can you beat my score \n"
            + "download pizza truck now\n" +
            "https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void btn_showAchievement()
    {
        googleManager.showAchievemtns();
    }

    /// <summary>
    /// Stores adsUnlocked = 1, shows the success message, hides the banner ads and unlocks an
    /// achievement through googleManager.
    /// </summary>
    public void btn_buyPizza()
    {
        ZPlayerPrefs.SetInt("adsUnlocked",1);
        purchaseSuccessful.text = "Purchase Successfull !";
        purchaseSuccessful.gameObject.SetActive(true);
        googleManager.hide_bannerAds();
        googleManager.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
    }
    /// <summary>
    /// Reuses the same message text as btn_buyPizza to report the failure.
    /// </summary>
    public void PurchaseFailed()
    {
        purchaseSuccessful.text = "Purchase Falied ! try again later";
        purchaseSuccessful.gameObject.SetActive(true);
    }
    public void btn_buyiap()
    {
        FindObjectOfType<Purchaser>().BuyNonConsumable();
    }
    /// <summary>
    /// Hides any earlier purchase message and disables the purchase button when Purchaser reports a
    /// receipt. The coin text falls back to 0 when no coins are stored. The in-game buy button is
    /// enabled only above 1000 coins: 1000 leaves it disabled, while 1001 enables it.
    /// </summary>
    public void setup_buypanel()
    {
        purchaseSuccessful.gameObject.SetActive(false);
        if(FindObjectOfType<Purchaser>().checkreciept())
        {
            iap_btn.interactable = false;
        }
        if(ZPlayerPrefs.HasKey("coins"))
        {
            pizzacount.text = "you have "+ZPlayerPrefs.GetInt("coins");
        }
        else
        {
            pizzacount.text = "you have "+0;
        }

        if(ZPlayerPrefs.GetInt("coins")>1000)
        {
            btn_buyInGame.interactable = true;
        }
        else
        {
            btn_buyInGame.interactable = false;
        }
    }
}
