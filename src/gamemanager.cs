/*
 * Holds the run state, meaning score and coins for the current game, along with the saved records
 * and the player's audio and control preferences. These are read from ZPlayerPrefs in Awake and
 * Start. During play, UpdateScore and UpdateCoin refresh the on-screen text. GameOver saves new
 * records, submits them and pizza milestones to Google Play Games while signed in, stores the
 * lifetime coin total, and hands control to UImanager. resetAlldata then prepares either a fresh
 * run or a continued one, reaching into carcontrol, enemyspawn, the road pool and UImanager.
 */
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

public class gamemanager : MonoBehaviour
{
    public Transform car;
    /// <summary>
    /// The static flags are shared with other components; Soundmanager, for example, checks
    /// AudioEffectsOn before playing a clip.
    /// </summary>
    public static bool gameOver;
    public static bool gameStarted;
    public static bool GamePaused;
    public static bool AudioEffectsOn;
    public static bool musicOn;
    public static bool SwipControl;
    public GameObject MyCamera;

    /// <summary>
    /// score and coin count the current run; player_coin is the saved lifetime coin total and
    /// highest_coin the best single-run coin count.
    /// </summary>
    public int score;
    public int coin;
    public int highscore;
    public int player_coin;
    public int Max_streak;
    public int current_game_coin;
    public int highest_coin;

    public Text scoreT;
    public Text coinT;
    carcontrol cr;

    public Transform ezpoolmanager;

    void Awake()
    {
        // Each of the three settings is stored as 1 for on and anything else for off. A missing
        // key is written as 1, so music, sound and swipe control all default to on at first
        // launch.
        if (ZPlayerPrefs.HasKey("music"))
        {
            if (ZPlayerPrefs.GetInt("music") == 1)
            {
                musicOn = true;
            }
            else
            {
                musicOn = false;
            }
        }
        else
        {
            ZPlayerPrefs.SetInt("music", 1);
            musicOn = true;
        }


        if (ZPlayerPrefs.HasKey("sound"))
        {
            if (ZPlayerPrefs.GetInt("sound") == 1)
            {
                AudioEffectsOn = true;
            }
            else
            {
                AudioEffectsOn = false;
            }
        }
        else
        {
            ZPlayerPrefs.SetInt("sound", 1);
            AudioEffectsOn = true;
        }

        if (ZPlayerPrefs.HasKey("controls"))
        {
            if (ZPlayerPrefs.GetInt("controls") == 1)
            {
                SwipControl = true;
            }
            else
            {
                SwipControl = false;
            }
        }
        else
        {
            ZPlayerPrefs.SetInt("controls", 1);
            SwipControl = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Max_streak = 0;
        // Seeding pizzaCollected with 0 means GameOver always has a stored milestone to compare
        // against.
        if (!ZPlayerPrefs.HasKey("pizzaCollected"))
        {
            ZPlayerPrefs.SetInt("pizzaCollected", 0);
        }
        cr = FindObjectOfType<carcontrol>();
        gameOver = false;
        gameStarted = false;
        GamePaused = false;
        // Saved values that are missing start at zero, so the first game over with any positive
        // score or coin count sets a record.
        if (ZPlayerPrefs.HasKey("highscore"))
        {
            highscore = ZPlayerPrefs.GetInt("highscore");
        }
        else
        {
            highscore = 0;
        }

        if (ZPlayerPrefs.HasKey("coins"))
        {
            player_coin = ZPlayerPrefs.GetInt("coins");
        }
        else
        {
            player_coin = 0;
        }

        if (ZPlayerPrefs.HasKey("highest_coin"))
        {
            highest_coin = ZPlayerPrefs.GetInt("highest_coin");
        }
        else
        {
            highest_coin = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateScore(int inc)
    {
        score += inc;
        scoreT.text = "score: " + score.ToString();
    }

    public void UpdateCoin(int inc)
    {
        coin += inc;
        // current_game_coin is kept equal to coin after every change.
        current_game_coin = coin;
        coinT.text = "x " + coin.ToString();
    }

    public void GameOver()
    {
        gameOver = true;
        MyCamera.GetComponent<Animator>().SetTrigger("gameover");

        Debug.Log("game over !");
        Debug.Log("score is :" + score + "\nHighscore is :" + highscore);

        // Records are saved locally whatever the sign-in state, but are submitted to the
        // leaderboards only while googleManager reports a login.
        if (score > highscore)
        {
            highscore = score;
            ZPlayerPrefs.SetInt("highscore", score);
            if (googleManager.isLoggedIn)
            {
                com.google.game.GoogleGame.Instance().submitLeaderboardScore("LEADERBOARD_HIGHSCORE_ID", highscore);
            }
        }

        if (coin > highest_coin)
        {
            highest_coin = coin;
            ZPlayerPrefs.SetInt("highest_coin", highest_coin);
            if (googleManager.isLoggedIn)
            {
                com.google.game.GoogleGame.Instance().submitLeaderboardScore("LEADERBOARD_HIGHEST_COIN_ID", highest_coin);
            }
        }

        // While the milestones are checked, coin holds the lifetime total, this run plus
        // player_coin (the saved total before this run); that is saved as "coins", and coin goes
        // back to this run's count.
        coin += player_coin;
        // The chain stops at its first match, so at most one milestone is recorded per game over.
        // With a total of 120 and pizzaCollected at 0, only the 50 step fires and stores 50; the
        // next game over with a total of at least 100 takes the 100 step. Every step increments
        // the same achievement by one.
        if (googleManager.isLoggedIn && coin >= 50 && ZPlayerPrefs.GetInt("pizzaCollected") < 50)
        {
            FindObjectOfType<googleManager>().incrementachievement("ACHIEVEMENT_PIZZA_COLLECTED_ID");
            ZPlayerPrefs.SetInt("pizzaCollected", 50);
        }
        else if (googleManager.isLoggedIn && coin >= 100 && ZPlayerPrefs.GetInt("pizzaCollected") < 100)
        {
            FindObjectOfType<googleManager>().incrementachievement("ACHIEVEMENT_PIZZA_COLLECTED_ID");
            ZPlayerPrefs.SetInt("pizzaCollected", 100);
        }
        else if (googleManager.isLoggedIn && coin >= 500 && ZPlayerPrefs.GetInt("pizzaCollected") < 500)
        {
            FindObjectOfType<googleManager>().incrementachievement("ACHIEVEMENT_PIZZA_COLLECTED_ID");
            ZPlayerPrefs.SetInt("pizzaCollected", 500);
        }
        else if (googleManager.isLoggedIn && coin >= 700 && ZPlayerPrefs.GetInt("pizzaCollected") < 700)
        {
            FindObjectOfType<googleManager>().incrementachievement("ACHIEVEMENT_PIZZA_COLLECTED_ID");
            ZPlayerPrefs.SetInt("pizzaCollected", 700);
        }
        else if (googleManager.isLoggedIn && coin >= 1000 && ZPlayerPrefs.GetInt("pizzaCollected") < 1000)
        {
            FindObjectOfType<googleManager>().incrementachievement("ACHIEVEMENT_PIZZA_COLLECTED_ID");
            ZPlayerPrefs.SetInt("pizzaCollected", 1000);
        }

        ZPlayerPrefs.SetInt("coins", coin);
        coin -= player_coin;
        FindObjectOfType<UImanager>().gameover();
    }

    public void resetAlldata(bool contgame)
    {
        // Passing false starts a fresh run: score, coins, speed, spawn time, ad flags, slice
        // counters and streak text return to their starting values, and player_coin is reloaded
        // from the total GameOver saved. Passing true continues the run after a rewarded ad and
        // keeps all of these.
        if (!contgame)
        {
            Max_streak = 0;
            setup_environment.speed = 20f;
            FindObjectOfType<enemyspawn>().spawnTime = 5f;
            score = 0;
            coin = 0;
            current_game_coin = 0;
            player_coin = ZPlayerPrefs.GetInt("coins");
            coinT.text = "x 0";
            scoreT.text = "score: 0";
            googleManager.rewarded = false;
            googleManager.adused = false;

            foreach (Transform go in cr.pizza_image)
            {
                go.gameObject.SetActive(false);
            }
            cr.slicecount = 0;
            cr.slice_continue_count = 1;
            cr.UIslicemissed.SetActive(false);
            cr.smoke.SetActive(false);

            cr.best_streak.text = "Best streak :0";
            cr.current_streak.text = "Current streak :0";
        }
        // Both paths clear the enemies and road extras so the car restarts on an empty track.
        FindObjectOfType<enemyspawn>().despawnEnemies();

        // Walks the direct children of the pool manager. For each active road-tagged object with
        // more than two children, only the child at index 2 is despawned back to the pool;
        // spawnRoad is the code that parents pizzas to road pieces.
        foreach (Transform go in ezpoolmanager)
        {
            if (go.CompareTag("road") && go.gameObject.activeSelf)
            {
                if (go.childCount > 2)
                {
                    EZ_PoolManager.Despawn(go.GetChild(2));
                }
            }
        }

        // The car goes back to a fixed start point, and UImanager's ad countdown restarts at 5
        // seconds.
        car.position = new Vector3(1, 0, -32);
        FindObjectOfType<UImanager>().AdTimeCounter = 5f;
    }
}
