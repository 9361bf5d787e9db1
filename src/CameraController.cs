/*
 * Turns the camera with the device gyroscope every frame. Each physics step, it casts a ray
 * straight ahead and stores the hit point. It then turns the follow transform level toward that
 * point and remembers any Enemy hit, which HasTarget and GetEnemyTarget report.
 */
using UnityEngine;

public class CameraController : MonoBehaviour{
    private Gyroscope gyro;
    private bool gyroSupported;

    public Transform follow;  
    public Vector3 hitPoint;  
    public Enemy enemyTarget;

    /// <summary>
    /// Half turn about the z axis, multiplied after the gyro attitude to reorient it for the
    /// camera.
    /// </summary>
    private Quaternion rotationFix = new Quaternion(0, 0, 1f, 0);

    private Color lineColor;

    void Start(){
        gyroSupported = SystemInfo.supportsGyroscope;

        // Without a gyroscope the camera keeps its rotation, though the raycasting still runs.
        if (gyroSupported){    
              gyro = Input.gyro;
              gyro.enabled = true;
        }        
        else{
            Debug.Log("NO SOPORTADO");
        }

    }

    void Update(){
        if (gyroSupported){
          transform.localRotation = gyro.attitude * rotationFix;
        }                
    }


    void FixedUpdate() {         
        RaycastHit hit;
  
        // When the ray hits nothing, hitPoint, follow and enemyTarget keep their previous values.
        if (Physics.Raycast(transform.position, transform.forward, out hit)) {              
            hitPoint = hit.point;  
            Vector3 lookDirection = hit.point - transform.position;
            // Zeroing y makes follow turn only about the vertical axis.
            lookDirection.y = 0;
            follow.rotation = Quaternion.LookRotation(lookDirection);
 
            var target = hit.collider.GetComponent<Enemy>();
            // Any collider without an Enemy clears the target, including walls and floor.
            if (target != null){
               enemyTarget = target;
               lineColor = Color.red;
            }else{
               enemyTarget = null;
               lineColor = Color.green;
            }

            Debug.DrawLine(transform.position, hitPoint, lineColor);


        }
    }  



    public bool HasTarget(){
       if (enemyTarget == null){
          return false;
       }
       return true;
    }

    public Enemy GetEnemyTarget(){
      return enemyTarget;
    }

}
