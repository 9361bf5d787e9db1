/*
 * Models one fire spot that, once started, burns for a random number of seconds and drains base
 * integrity every second until it runs out or the player puts it out. StartBurn rolls the
 * intensity, the duration and the number of presses needed, then runs the Burn loop. ReduceTime
 * counts presses down. StopBurn resets every counter, tells GameController one fewer spot is
 * active and hides the turn-off button.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;


public class FireSpot : MonoBehaviour
{
    public ParticleSystem fireParticle;
    [ReadOnly]public bool playerOnAre;
    [ReadOnly]public int burnIntensity;
    [ReadOnly]public int burnduration;
    [ReadOnly]public int timesToOff;
    [ReadOnly]public int hasToComplette;
    

    // =========================================

    public bool AlredyBuring
    {
        // Counts as burning while any duration remains; StopBurn zeroing the duration is what
        // marks the spot free.
        get
        {
            if (burnduration > 0)
            {
                return true;
            } 
            else 
            {
                return false;
            }
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
      
    }

    // =========================================

    [ButtonGroup("layer1")]
    [Button(ButtonSizes.Medium)]
    public void StartFireEfect() => fireParticle.Play();

     [ButtonGroup("layer1")]
     [Button(ButtonSizes.Medium)]
    public void StopFireEfect () => fireParticle.Stop();

    // =========================================

    [ButtonGroup("layer2")]
    [Button(ButtonSizes.Medium)]
    public void StartBurn()
    {
        // Integer ranges exclude the top value: intensity is 1–2, duration 20–39 seconds and
        // presses 3–10. hasToComplette keeps the starting press count for the HUD fill.
        burnIntensity = Random.Range(1, 3);
        burnduration = Random.Range(20, 40);
        timesToOff = Random.Range(3, 11);
        hasToComplette = timesToOff;
        fireParticle.Play();
        StartCoroutine(Burn());
    }

    [ButtonGroup("layer2")]
    [Button(ButtonSizes.Medium)]
    public void StopBurn()
    {
        burnIntensity = 0;
        burnduration = 0;
        timesToOff = 0;
        hasToComplette = 0;
        // Clears the shared turn-off button whichever spot it currently points at.
        GameController.Instance.DeactivateSpot();
        GameController.Instance.TrunOffButtonStatus(null);
        fireParticle.Stop();
        StopAllCoroutines();
    }

    IEnumerator Burn ()
    {
        while (burnduration > 0)
        {
            Debug.Log("!!!!!!!!! Burn !!!!!!!!!!!");
            // Damage lands before each wait, so a 20-second burn hits 20 times, the first at once.
            GameController.Instance.ReduceIntegrity(burnIntensity);
            yield return new WaitForSeconds(1);
            burnduration -= 1;
        }
        StopBurn();
    }

    public void SetPlayerOnArea (bool status)
    {
        playerOnAre = status;
        if(playerOnAre)
        {
            GameController.Instance.TrunOffButtonStatus(this);
        }
        else
        {
            GameController.Instance.TrunOffButtonStatus(null);
        }
    }

    public void ReduceTime ()
    {
        timesToOff -= 1;
        if (timesToOff <= 0)
        {
            StopBurn();
        }
    }
}
