/*
 * Drives the player car: each frame it reads the first touch or the arrow keys, steers and slides
 * the car sideways, turns the camera slightly against the steering and clamps both, and eases the
 * car straight when there is no input or play is not running. Hitting an enemy-tagged collider
 * ends the game through gamemanager and stores that car so despawnCollideCar can return it to the
 * pool. Trigger contacts award score for passed cars and road pieces, and pizza pickups fill a
 * seven-icon counter whose completion grants a coin, a streak-multiplied bonus and possibly more
 * speed. The slice and streak fields are public because despawnRoad also resets them.
 */
using UnityEngine;
using UnityEngine.UI;
using EZ_Pooling;
public class carcontrol : MonoBehaviour {

    private float carRotation;
    private float carTranslate;
    public GameObject cam;
    public GameObject collidedcar;
    public GameObject UIpizza;
    public GameObject UIscore;
    public GameObject UIslicemissed;
    private gamemanager gmanager;
    public int slicecount;
    public Transform pizza_image;
    public Text uiScoreText;
    public Text best_streak;
    public Text current_streak;
    /// <summary>
    /// Runs one ahead of the shown streak: 1 means no completed pizza yet.
    /// </summary>
    public int slice_continue_count = 1;
    private Soundmanager sound;
    private AudioSource carsource;
    public GameObject smoke; //on crash smoke effect
	private enemyspawn ensp;
    public GameObject tutorialPanel;
    private ParticleSystem particle;
    private float particle_time=0.5f;
    private float timecount;
    void Start()
    {
        // Expects the pickup particle effect on the car's third child.
        particle = transform.GetChild(2).gameObject.GetComponent<ParticleSystem>();
        ensp = FindObjectOfType(typeof(enemyspawn)) as enemyspawn;
        carsource = gameObject.GetComponent<AudioSource>();
        sound = FindObjectOfType(typeof(Soundmanager)) as Soundmanager;
        gmanager = FindObjectOfType(typeof(gamemanager)) as gamemanager;
        uiScoreText = UIscore.GetComponent<Text>();
        smoke.SetActive(false); 
    }

    void Update()
    {
        if (Input.touchCount > 0 || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))  // check touch or not
        {
            if (!gamemanager.gameOver && gamemanager.gameStarted && !gamemanager.GamePaused)
            {
                bool touching = Input.touchCount > 0;
                // A stationary touch keeps normal engine pitch; a moving touch or a key press
                // raises it to 1.3.
                if (touching && Input.GetTouch(0).phase == TouchPhase.Stationary)
                {
                    carsource.pitch = 1;

                }
                else
                {
                    carsource.pitch = 1.3f;
                }

                // With touch, the screen half decides the side; with keys, only the left arrow
                // counts as left, so the right arrow alone means right.
                bool leftSide = touching ? Input.GetTouch(0).position.x < Screen.width / 2 : Input.GetKey(KeyCode.LeftArrow);
                if (leftSide)  // check left or Right
                {
                    // SwipControl swaps the mapping: when set, a left-side press rotates -2 and
                    // slides toward +x, the reverse of the default.
                    if (gamemanager.SwipControl)
                    {
                        carRotation = -2;
                        carTranslate = 0.2f;
                    }
                    else
                    {
                        carRotation = 2;
                        carTranslate = -0.2f;
                    }

                   
                    

                }
                else
                {
                    if (gamemanager.SwipControl)
                    {
                        carRotation = 2;
                        carTranslate = -0.2f;
                    }
                    else
                    {
                        carRotation = -2;
                        carTranslate = 0.2f;
                    }
                }
                
                    transform.Rotate(transform.up, carRotation);  //rotation of car
                    cam.transform.Rotate(transform.up, -carRotation / 10); // rotation of camera
                    // Keeps only the y component, clamped to ±0.03 with w fixed at 1, so the
                    // camera can only yaw a little.
                    cam.transform.rotation = new Quaternion(0, Mathf.Clamp(cam.transform.rotation.y, -0.03f, 0.03f), 0, 1); //clamp cam rotation
                    transform.Translate(carTranslate, 0, 0);  // car translation effect
                    // Pins y to 0 and z to -32 and limits x to -4..4, so input only changes
                    // lateral position.
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, -4, 4), 0, -32); // clamp car position
                    // Same y-only clamp at ±0.1 lets the car lean into a turn without spinning;
                    // without input it is lerped 20% per frame back to identity.
                    transform.rotation = new Quaternion(0, Mathf.Clamp(transform.rotation.y, -0.1f,0.1f), 0, 1);  // clamp y rotation of car due to translation
                 


                 }
            else
                transform.rotation = Quaternion.Lerp(transform.rotation, new Quaternion(0, 0, 0, 1), 0.2f);


        }
        else
            transform.rotation = Quaternion.Lerp(transform.rotation, new Quaternion(0, 0, 0, 1), 0.2f);


    }

    void OnCollisionEnter(Collision col)
    {
        if (col.collider.CompareTag("enemycar"))
        {

            UIscore.SetActive(false);
            UIpizza.SetActive(false);
            smoke.SetActive(true); // smoke effect
            sound.PlaySound(2); //sound
            gmanager.GameOver(); // gameover 
            // despawnCollideCar despawns this stored car, so a crash has to set it first.
            collidedcar = col.collider.gameObject;

        }
    }

    public void despawnCollideCar()
    {
       
        EZ_PoolManager.Despawn(collidedcar.transform);
       
    }

    /// <summary>
    /// Points come from trigger volumes: 48 per enemy passed, a speed-scaled amount per road piece,
    /// 100 per pizza.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("enemycar"))
        {
            if (tutorialPanel.activeSelf)
            {
                tutorialPanel.SetActive(false);
            }
            gmanager.UpdateScore(48); //score if overtakes car 
           
        }

        if (col.CompareTag("road"))
        {

            // Whole tens of speed times 9: speed 10 gives 9, speed 25 gives 18 because 2.5 floors
            // to 2.
            gmanager.UpdateScore(9 * Mathf.FloorToInt(setup_environment.speed / 10));

        }

        if (col.CompareTag("pizza")) // if collide with pizza
        {
            particle.Play();
            EZ_PoolManager.Despawn(col.transform); //despawn pizza
            gmanager.UpdateScore(100); //score 
            // Pickups with count 0..6 light icons 0..6; a pickup when the count is already 7
            // completes the pizza and resets it.
            if (slicecount < 7)  // for first 7 pizza
            {
                sound.PlaySound(1); //sound
                slicecount++; //increase slice count 
                pizza_image.GetChild(slicecount-1).gameObject.SetActive(true); //activate that slice slice icon


            }
            else   // pizza complete after 7 slices
            {
                sound.PlaySound(0); //complete sound
                // Speed rises by 2 only while below 40, and the spawn interval follows it: at
                // speed 20 it becomes 4 / 2 = 2 seconds.
                if(setup_environment.speed<40 && !gamemanager.gameOver && gamemanager.gameStarted && !gamemanager.GamePaused)
                {
                    setup_environment.speed = setup_environment.speed + 2; //increace speed
                    ensp.spawnTime = 4 / (setup_environment.speed / 10);
                }
                slicecount = 0; //make slice count 0
                foreach (Transform child in pizza_image) //deactive all slices icon
                {
                    child.gameObject.SetActive(false);
                }
                UIscore.SetActive(true);
                UIpizza.SetActive(true);

                UIpizza.GetComponent<Animator>().SetTrigger("silcecomplete"); //active pizza equalize panel
                gmanager.UpdateCoin(1); //add 1 coin 
                // First completion in a streak gives 500, the second 1000, the third 1500.
                gmanager.UpdateScore(500*slice_continue_count); //add 500 to score with bonus score
                uiScoreText.text ="+"+ 500 * slice_continue_count;
                UIscore.GetComponent<Animator>().SetTrigger("slicecomplete");
                slice_continue_count++; //increase streak count
                current_streak.text = "Current streak :" + (slice_continue_count-1);
                // Example: after the third completion the counter is 4, so a Max_streak of 3 or
                // less becomes 3.
                if (slice_continue_count > gmanager.Max_streak)
                {
                    if (slice_continue_count > 0)
                    {
                        gmanager.Max_streak = slice_continue_count - 1;
                    }else
                    {
                        gmanager.Max_streak = slice_continue_count;
                    }
                    best_streak.text = "Best streak :" + gmanager.Max_streak;
                    
                }




            }
        }
    }

}
