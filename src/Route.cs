/*
 * Holds one enemy path as an ordered array of waypoint transforms.
 */
using UnityEngine;

public class Route : MonoBehaviour
{
    public Transform[] wayPoints;

    public Transform[] GetWayPoints ()
    {
        return wayPoints;
    }
}
