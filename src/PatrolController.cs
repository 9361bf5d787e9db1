/*
 * Walks an NPC between waypoints. Once a second it checks whether the NPC has reached its current
 * target and, if so, gives NpcController the next one. Mode 1 picks waypoints at random; mode 2
 * goes through them in order and loops back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PatrolController : MonoBehaviour
{
    public NpcController npcController;
    #region Patrol
    public int currentWaypoint;
    public Transform[] wayPoints;
    public int patrolMode = 1;
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Radar());
    }

    IEnumerator Radar()
    {
        // The loop runs only while waypoints exist, and any patrolMode other than 1 or 2 just
        // waits.
        while (wayPoints.Length > 0)
        {
            switch(patrolMode)
            {
                case 1:
                PatrolMode1 ();
                break;

                case 2:
                PatrolMode2 ();
                break;
            }

            yield return new WaitForSeconds(1);
        }
    }

    Transform GetRamdomPos ()
    {
        int range = Random.Range(0, wayPoints.Length);
        return  wayPoints[range];
    }

    private void PatrolMode1 ()
    {
        
        if(npcController.HasTarget())
        {
            // Arrival means being within the agent's stopping distance; a random pick may repeat
            // the waypoint just reached.
            if (npcController.GetDistansceFromTarget() <= npcController.agent.stoppingDistance)
            {
                npcController.FollowTarget (GetRamdomPos ());
            }
        }
        else
        {
            npcController.FollowTarget (GetRamdomPos ());
        }
    }

    private void PatrolMode2 ()
    {

        if (npcController.HasTarget())
        {

        
            if (npcController.GetDistansceFromTarget() <= npcController.agent.stoppingDistance )
            {
                currentWaypoint += 1;
                // With three waypoints, leaving index 2 makes the index 3, which is out of range,
                // so the patrol returns to waypoint 0.
                if (currentWaypoint < wayPoints.Length)
                {
                    npcController.FollowTarget (wayPoints[currentWaypoint]);
                }
                else
                {
                    npcController.FollowTarget (wayPoints[0]);
                    currentWaypoint = 0;
                }
            }
        }
        else
        {
            npcController.FollowTarget (wayPoints[0]);
            currentWaypoint = 0;
        }


    }
}
