/*
 * Builds the track from pooled, randomly chosen road prefabs. Start places one piece at z 70 and
 * five more, each behind the last. spawnRoad adds further pieces the same way and, once the game
 * has started, puts a pizza on each new one.
 */
using EZ_Pooling;
using UnityEngine;

public class setup_environment : MonoBehaviour
{
    public GameObject[] road;
    Transform previousRoad;

    Transform spawnlocation;

    public Transform pizza;

    // Start is called before the first frame update
    void Start()
    {
        Transform r = EZ_PoolManager.Spawn(road[Random.Range(0, road.Length)].transform, new Vector3(0, 0, 70), Quaternion.identity);
        previousRoad = r;

        for (int i = 0; i < 5; i++)
        {
            spawnRoad();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void spawnRoad()
    {
        Vector3 destination = new Vector3(0, 0,
                                          previousRoad.position.z - (previousRoad.GetChild(0).GetChild(0).GetChild(0).gameObject.GetComponent<Renderer>().bounds.size.z * 9 - speed / 30));
        Transform r = EZ_PoolManager.Spawn(road[Random.Range(0, road.Length)].transform, destination, Quaternion.identity);
        previousRoad = r;

        if (gamemanager.gameStarted)
        {
            Vector3 spawnpos = new Vector3(Random.Range(-2.47f, 2.09f), 1, -110f);
            Transform p = EZ_PoolManager.Spawn(pizza, spawnpos, Quaternion.identity);
            // The pizza becomes a child of the new road piece, at a random x across the road.
            p.SetParent(r);
        }
    }
    /// <summary>
    /// Static, so gamemanager can reset it to 20 without a reference; raising it shortens the
    /// spacing computed above.
    /// </summary>
    public static float speed = 20f;
}
