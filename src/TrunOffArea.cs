/*
 * Trigger zone that tells its fire spot when the player stands in it, so that the turn-off button
 * appears.
 */
using UnityEngine;

public class TrunOffArea : MonoBehaviour
{
    public FireSpot spot;


    private void OnTriggerStay(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if(player != null)
        {
            // Runs every physics step while the player is inside, but flags only a burning spot.
            if (spot.AlredyBuring)spot.SetPlayerOnArea(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if(player != null)spot.SetPlayerOnArea(false);
        
    }
}
