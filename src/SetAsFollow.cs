/*
 * Tracks the follow transform's x and z each frame, pinning height at 1.5.
 */
using UnityEngine;

public class SetAsFollow : MonoBehaviour{
    
    public Transform follow;


    void Update(){
        transform.position = new Vector3(follow.position.x, 1.5f , follow.position.z);
    }

}
