/*
 * Drives an enemy's animator through spawn, attack, hit and death states, with inspector buttons
 * to trigger each one. Start plays a one-second spawn effect and sets the moving and alive flags.
 * SetAtack stops movement and schedules repeated Atack calls, each firing one of three random
 * attack triggers; UnsetAtack cancels them and resumes movement after a random pause. Die stops
 * attacks, zeroes movement, disables the collider and removes the object shortly after.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    [Title("Basic Settings")]
    public Animator animator;
    [Title("GameObject")]
    public GameObject startParticle;
    public GameObject dieParticle;
    [Title("Debug")]
    [ReadOnly][ShowInInspector] bool canMoving;
    [ReadOnly][ShowInInspector] bool isAtacking = false;
    [ReadOnly][ShowInInspector] float atackDelay;
    [ReadOnly][ShowInInspector] float atackRate;
    [ReadOnly][ShowInInspector] float speed;
    // Start is called before the first frame update
    void Start()
    {
        GameObject StartParticleInstance = Instantiate(startParticle,transform.position,startParticle.transform.rotation);
        Destroy(StartParticleInstance,1);
        animator.SetBool("CanMoving",true);
        animator.SetBool("IsAlive",true);
        // Maps speed from 0–10 onto 0–1 for the blend parameter, clamped; a speed of 5 gives 0.5.
        animator.SetFloat("Speed",Mathf.InverseLerp(0,10,speed));
        if (canMoving)Debug.Log(canMoving);
    }

    void UnsetAtack ()
    {
        if (isAtacking) StartCoroutine(DelayToUnsetAtack());
    }

    void SetAtack ()
    {
        if (!isAtacking)
        {
            animator.SetBool("CanMoving",false);
            canMoving = false;
            isAtacking = true;
            Debug.Log("Atack Started");
            // Invoked by method name, so renaming Atack breaks the repeat. The first call comes
            // after atackDelay seconds, then one every atackRate seconds.
            InvokeRepeating("Atack",atackDelay, atackRate);
        }
    }

    /// <summary>
    /// The death effect appears 0.25 s after Die; both it and the enemy are destroyed one second
    /// later.
    /// </summary>
    IEnumerator DelayToDie ()
    {
        yield return new WaitForSeconds(.25f);
        GameObject DeathParticleClone = Instantiate(dieParticle,transform.position , dieParticle.transform.rotation);
        Destroy(this.gameObject,1);
        Destroy(DeathParticleClone,1);
        StopCoroutine(DelayToDie());
    }

    IEnumerator DelayToUnsetAtack ()
    {
        // The flag and scheduled attacks clear at once, but movement resumes only after a random
        // pause of 1.5 to 2.5 seconds.
        isAtacking = false;
        CancelInvoke();
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f,2.5f));
        canMoving = true;
        animator.SetBool("CanMoving",true);
        StopCoroutine(DelayToUnsetAtack());
    }

    IEnumerator DelayToAtack ()
    {
        // Integer Random.Range excludes the upper bound, so this yields 1, 2 or 3, and exactly one
        // attack trigger fires.
        int range = UnityEngine.Random.Range(1,4);
        if (range == 1) animator.SetTrigger("Atack01");
        if (range == 2) animator.SetTrigger("Atack02");
        if (range == 3) animator.SetTrigger("Atack03");
        
        yield return null;
    }


    [ButtonGroup("Layer01")]
    [Button(ButtonSizes.Medium)]
    public void GetHit ()
    {
        animator.SetTrigger("GetHit");
    }

    [ButtonGroup("Layer01")]
    [Button(ButtonSizes.Medium)]
    public void Atack()
    {
        StartCoroutine(DelayToAtack());
    }

    [ButtonGroup("Layer01")]
    [Button(ButtonSizes.Medium)]
    public void Die ()
    {
        CancelInvoke();
        StopCoroutine(DelayToAtack());
        animator.SetTrigger("Die");
        animator.SetBool("CanMoving",false);
        animator.SetBool("IsAlive",false);
        animator.SetFloat("Speed",0);
        canMoving = false;
        speed = 0;
        // Disabling the BoxCollider stops the dying enemy from taking further trigger contacts;
        // GetComponent assumes one is attached.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(DelayToDie());
    }

    [ButtonGroup("Layer01")]
    [Button(ButtonSizes.Medium)]
    public void SpecialAtack ()
    {
        animator.SetTrigger("SpecialAtack");
    }

}
