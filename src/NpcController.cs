/*
 * Moves a NavMesh agent toward a target transform and sets the destination again every second so
 * that a moving target is followed. PatrolController swaps the target to walk waypoints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NpcController : MonoBehaviour
{
    public NavMeshAgent agent;
    public Transform traget;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(UpdateRadar());
    }

    #region Health
    #endregion

    #region Moovement
    public void FollowTarget ()
    {
        if(traget != null)agent.SetDestination(traget.position);
    }

    public void FollowTarget (Transform NewTraget)
    {
        traget = NewTraget;
        // No null check here, unlike the parameterless overload, so callers must pass a real
        // transform.
        agent.SetDestination(traget.position);
    }

    public float GetDistansceFromTarget()
    {
        // Assumes a target is set; PatrolController checks HasTarget first.
        return Vector3.Distance(transform.position, traget.position);
    }

    #endregion

    #region Radar
    IEnumerator UpdateRadar ()
    {

        while(true)
        {
            FollowTarget ();
            yield return new WaitForSeconds(1);
        }
    }
   #endregion

   public bool HasTarget()
   {
       if (traget == null) return false;
       else return true;
   }

}
