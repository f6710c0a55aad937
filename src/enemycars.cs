using UnityEngine;

/// <summary>
/// Enemy car: drives toward +z, is recycled past z 40, and may change lane once per spawn after a
/// best streak above 2.
/// </summary>
public class enemycars : MonoBehaviour {
    private gamemanager gm;
    private bool lanechanged;
	// Use this for initialization
	void Start () {
        gm  = FindObjectOfType(typeof(gamemanager)) as gamemanager;

    }
    void OnEnable()
    {
        lanechanged = false;
    }
	// Update is called once per frame
	void Update () {

        // Lane changes start only once Max_streak reaches 3 or more.
        if (!lanechanged && gm.Max_streak > 2) //check player covered 3 slice or not
        {
            if (transform.position.z < -50)  // current car position<-50
            {
                // Inside the z window -75..-50, each frame has a 1 in 4 chance to start the lane
                // change.
                if (transform.position.z > -75) // -75>current car position
                {
                    int numberrand = Random.Range(1, 5); //1 to 4 random number 
                    if (numberrand == 3) //if rand number
                    {
                        int lr = Random.Range(1, 5);
                        int tolane = 0;
                        switch (lr) 
                        {
                            case 1:
                                tolane = 3;
                                break;
                            case 2:
                                tolane = -3;
                                break;
                            case 3:
                                tolane = 2;
                                break;
                            case 4:
                                tolane = -2;
                                break;
                        }
                        //smoothly move enemycar from initial x position  to  tolane for 0.5 second 
                        //left  translation when you go from right lane to left lane
                        //right translation when you go from left lane to right lane
                        LeanTween.moveX(gameObject, tolane, 0.5f);
                        Debug.Log("changing lane");
                        lanechanged = true; //change lane only once per spawn
                    }
                }

            }
        }

        if (!gamemanager.gameOver)
        {
            // Moves 10 units per second faster than the road pieces.
            transform.position += transform.forward * (setup_environment.speed+10) * Time.deltaTime;
            if (transform.position.z > 40)
            {
                
                EZ_Pooling.EZ_PoolManager.Despawn(transform); //despawnEnemycar
                //reset lanechanged for next spawn
                lanechanged = false;
            }
        }
	
	}

    

}
