using UnityEngine;
using EZ_Pooling;

/// <summary>
/// Lays road pieces end to end along -z, each with two buildings and, once the game has started, a
/// pizza.
/// </summary>
public class environment : MonoBehaviour {

    private Transform previousRoad;
    public float time;
    public Transform pizza;
    private gamemanager gm;
    /// <summary>
    /// Shared speed; spawnRoad uses it to shorten the spacing between pieces.
    /// </summary>
    public static float speed = 10;
    public Transform[] buildings;
    public Transform road;
    private Transform spawnlocation;
    

	void Start () {
        gm = FindObjectOfType(typeof(gamemanager)) as gamemanager;
        //spawn road at (0,0,0)
        Transform spawned = EZ_PoolManager.Spawn(road, Vector3.zero, Quaternion.identity); // spawn road using EZ-pooling
        previousRoad = spawned; //PreviousRoad contain last Road
        // One road at the origin plus three more gives four pieces at the start.
        for (int i = 0; i < 3; i++)
        {
            spawnRoad();  //spawn more road using spawnroad function
        }
	
	}

   

    // Update is called once per frame
    void Update()
    {
        
        
    }
    

    public void spawnRoad()
    {
        //place the new road right behind the previous one
        Vector3 destination = new Vector3(0, 0, previousRoad.position.z - ((previousRoad.GetChild(0).gameObject.GetComponent<Renderer>().bounds.size.z - speed / 30)));

        Transform spawned = EZ_PoolManager.Spawn(road, destination, Quaternion.identity);  // spawn the road and stores in spawned 
        previousRoad = spawned; // PreviousRoad contain last Road
        spawnbuilding(spawned); //create building on road
      
    }

    void spawnbuilding(Transform road)
    {
        Transform b = EZ_PoolManager.Spawn(buildings[Random.Range(0, buildings.Length)], Vector3.zero, Quaternion.identity);
        // Buildings hang under child 1, and child 0 must carry the Renderer used for the road
        // length.
        b.SetParent(road.GetChild(1)); //parent building to the road's second child
        b.localPosition = Vector3.zero;
        b.localPosition = new Vector3(9, 0, 0);
        Transform b2 = EZ_PoolManager.Spawn(buildings[Random.Range(0, buildings.Length)], Vector3.zero, Quaternion.identity);
        b2.SetParent(road.GetChild(1));
        b2.localPosition = Vector3.zero;
        // The second building is placed right after the first, offset on z by its own mesh length.
        b2.localPosition = new Vector3(9, 0, b2.localPosition.z + b2.GetChild(0).GetComponent<Renderer>().bounds.size.z);
        if (gamemanager.gameStarted)
        {
            // The pizza starts at z -70 and is then parented so it moves and recycles with this
            // road.
            Vector3 spawnpos = new Vector3(Random.Range(-2.47f, 2.09f), 1, -70); //random spawn location
            Transform sp = EZ_PoolManager.Spawn(pizza, spawnpos, Quaternion.identity); //and spawn it 
            sp.SetParent(road); //parent it to road for despawn along with road
        }
    }

}
