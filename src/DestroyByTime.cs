/*
 * Destroys its GameObject lifetime seconds after the component starts.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    public float lifetime;

    void Start()
    {
        Destroy(gameObject, lifetime);
    }
}
