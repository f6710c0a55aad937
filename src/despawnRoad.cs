/*
 * Moves each road piece along its forward axis at the shared speed during physics steps while the
 * game is not over, and once it passes z 90 asks the environment for another piece and returns
 * itself to the pool. It also watches for a pizza that was not collected: a third child reaching z
 * -18 after the game has started counts as a missed slice, which despawns it, clears the car's
 * slice counter and icons, saves the streak into Max_streak and resets the streak text.
 */
using UnityEngine;

public class despawnRoad : MonoBehaviour {
    private setup_environment env;
    private carcontrol cr;
    private Soundmanager sound;
    private gamemanager gm;
	// Use this for initialization
	void Start () {
        gm = FindObjectOfType(typeof(gamemanager)) as gamemanager;
        sound = FindObjectOfType(typeof(Soundmanager)) as Soundmanager;
        cr = FindObjectOfType(typeof(carcontrol)) as carcontrol;
        env = FindObjectOfType(typeof(setup_environment)) as setup_environment;
	}
	
	void FixedUpdate () {

        if (!gamemanager.gameOver)
        {
            transform.position += transform.forward * setup_environment.speed * Time.deltaTime; //move road 
        }
        if (transform.position.z > 90)  // if road index BeyondBorder
        {
            env.spawnRoad(); //spawn road
            EZ_Pooling.EZ_PoolManager.Despawn(transform);
        
        }
        // The third child, if present, is treated as the pizza.
        if (transform.childCount > 2) // if pizza not taken 
        {
            if (transform.GetChild(2).position.z > -18 && gamemanager.gameStarted)

            {
                sound.PlaySound(4); //sound
                Transform pizza = transform.GetChild(2);
                // Detached before despawning so the pooled pizza no longer travels under this
                // road.
                pizza.SetParent(transform.parent); //remove from parent
                EZ_Pooling.EZ_PoolManager.Despawn(pizza); //despawn pizza 
                cr.slicecount = 0; //slice count make 0

                // Same rule as on pickup: the counter minus one is the finished streak, kept if
                // higher.
                if(cr.slice_continue_count>gm.Max_streak)
                {
                    if (cr.slice_continue_count > 0)
                    {
                        gm.Max_streak = cr.slice_continue_count - 1;
                    }
                    else
                    {
                        gm.Max_streak = cr.slice_continue_count;
                    }
                    
                   
                }
                
                // Back to 1, so the next completion bonus starts again at 500.
                cr.slice_continue_count = 1;
                cr.current_streak.text = "Current streak :"+0;

                cr.UIslicemissed.SetActive(true); //activate slice missed UI
                cr.UIslicemissed.GetComponent<Animator>().SetTrigger("slicemissed"); //slice missed animation
                foreach (Transform child in cr.pizza_image) // deactivate all pizza slice
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
     
    }
}
