/*
 * Fires a bullet from shotPoint toward the point the camera controller reports, playing the gun
 * sound and muzzle particles.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public int damage = 10;
    public float range = 100f;
    public Transform shotPoint;
    public Vector3 hitPoint;
    public ParticleSystem gunParticles;
    public AudioSource gunAudio;
    public GameObject bullet;
    public CameraController cameraController;

    

    public void Shoot ()
    {
        
        shotPoint.LookAt(cameraController.hitPoint);
        gunAudio.Play();
        // Stopping first restarts the particles even if the previous shot's burst is still
        // playing.
        gunParticles.Stop();
        gunParticles.Play();
        GameObject bulletInstance = Instantiate(bullet, shotPoint.position, shotPoint.rotation);
        bulletInstance.AddComponent<DestroyByTime>().lifetime = 3;     

    }
}
