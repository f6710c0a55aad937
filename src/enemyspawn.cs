using UnityEngine;
using System.Collections.Generic;
using EZ_Pooling;

/// <summary>
/// Spawns a random pooled car at a random spawn point every spawnTime seconds while a game runs.
/// </summary>
public class enemyspawn : MonoBehaviour {
    public Transform[] car;
    public float spawnTime;
    private float time;
    public Transform ezpoolmanager;
    public List<Transform> enemycars;
    public List<Vector3> spawnLoc;
	// Use this for initialization
	void Start () {
        // The timer starts full, so the first car appears almost immediately once the game starts.
        time = spawnTime;
        enemycars = new List<Transform>();
        // Collects the enemy cars under the pool manager so despawnEnemies can clear the active
        // ones.
        foreach(Transform child in ezpoolmanager)
        {
            if (child.gameObject.CompareTag("enemycar"))
            {
                enemycars.Add(child);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (gamemanager.gameStarted && !gamemanager.gameOver)
        {
            time += Time.deltaTime;
            if (time > spawnTime)
            {
                // Reset to 0 rather than reduced, so any overshoot past spawnTime is dropped.
                time = 0;
                spawnenemy();
            }
        }
    }


    void spawnenemy()
    {
        //spwan from  random  car
        //all car should be in ezpoolmanager (before you make it disabled)
        //it should contain the pooler script for efficient spawning
        EZ_PoolManager.Spawn(car[Random.Range(0, car.Length)], spawnLoc[Random.Range(0, spawnLoc.Count)], Quaternion.identity);
    }

    public void despawnEnemies()
    {

        foreach (Transform child in enemycars)
        {
            if (child.gameObject.activeSelf)
            {
                EZ_PoolManager.Despawn(child);
            }
        }
    }
}
