/*
 * Spawns random enemy prefabs at random spawn points on a timer and gives each one the waypoints
 * of a random route. StartSpawn raises the spawn flag and starts the loop. StopSpawn clears the
 * flag and stops every coroutine on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemysController : MonoBehaviour
{
    public List<Route> routes = new List<Route>();
   public List<Transform> spwansPoints = new List<Transform>();
   public List<GameObject> enemysPrefabs = new List<GameObject>();
   public bool onStart;
   public bool spawn;
   public float minSpawnRate;
   public float maxSpawnRate;
   float next;

   // ========================================= 

    private void Start()
   {
       if (onStart)
       {
           StartSpawn();
       }
   }

   IEnumerator SpawnRoutine ()
   {
       while (spawn)
       {
           // Each pick uses integer Random.Range, which excludes Count, so every list must be
           // non-empty. Each prefab also needs an Enemy component.
           Transform point = spwansPoints[Random.Range(0,spwansPoints.Count)];
           GameObject enemy = enemysPrefabs[Random.Range(0,enemysPrefabs.Count)];
           GameObject enemyClone = Instantiate(enemy,point.position,point.rotation);
           Route route = routes[Random.Range(0,routes.Count)];
           enemyClone.GetComponent<Enemy>().SetWayPoints(route.wayPoints);
           // Float Random.Range, so the gap can be any value from minSpawnRate to maxSpawnRate
           // inclusive.
           yield return new WaitForSeconds(Random.Range(minSpawnRate,maxSpawnRate));
       }
   }

   public void StartSpawn ()
   {
       spawn = true;
       StartCoroutine(SpawnRoutine());
   }

   public void StopSpawn ()
   {
       spawn = false;
       StopAllCoroutines();
   }
   // ========================================= 
}
