using Sirenix.OdinInspector;
using UnityEngine;

public class Player : MonoBehaviour
{
    public int hp = 100;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Update()
    {
        
    }


    public void GetDamage (int damage)
    {
        hp -= damage;
    }
}
