/*
 * Moves a bullet forward at 25 units per second and, on trigger contact, damages any Enemy it hits
 * and spawns an impact effect that lasts one second.
 */
using UnityEngine;

public class BulletMotor : MonoBehaviour
{
    public GameObject bulletImpact;
    public int bulletDamage;

    private void Update()
    {
        transform.Translate(Vector3.forward*25*Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        
        Enemy enemy = other.GetComponent<Enemy>();

        if (enemy != null) enemy.TakeDamage(bulletDamage);

        GameObject impact = Instantiate(bulletImpact, transform.position, transform.rotation);
        Destroy(impact,1);
        Destroy(gameObject,1);
        // Hiding the bullet at once stops further movement and hits until the delayed destroy
        // runs.
        gameObject.SetActive(false);
    }
}
