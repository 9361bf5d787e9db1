/*
 * Drives one enemy. A coroutine polls once a second for a Player within warningRange. When it
 * finds one, it switches the patrol to chasing and starts an attack loop if close enough;
 * otherwise it returns the enemy to patrolling. Update keeps distanceFromPlayer current for that
 * poll. TakeDamage either counts the death with GameController or plays a hit reaction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Enemy : MonoBehaviour{

    public EnemyController enemyController;
    public PatrolController patrol;

    public int hp = 0;
    public Player playerTarget;
    public float distanceFromPlayer;

    public float warningRange = 3f;
    public float atackRange = 6f;
    public float atackDelay = 0f;
    public float atackPosDelay = 0f;
    public float atackRate = 0f;

    public int damage = 3;

    public bool isAtacking;

    private void Start() {
        StartCoroutine(See());
    }

    private void Update(){
        if (playerTarget != null){
            distanceFromPlayer = Vector3.Distance(transform.position, playerTarget.transform.position);  
            Debug.DrawLine(transform.position, playerTarget.transform.position, Color.green);              
        }else{
            distanceFromPlayer = 0;
        }
    }


    void OnDrawGizmosSelected(){
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, warningRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, atackRange);
    }


    IEnumerator See(){
        while (true) { 

            Collider[] hitColliders = Physics.OverlapSphere(transform.position, warningRange);
            // Cleared before each scan so a player who has left the sphere is dropped; if several
            // colliders carry Player, the last one in the array wins.
            playerTarget = null;

              for (int i = 0; i < hitColliders.Length; i++){
                 var go = hitColliders[i].gameObject;
                 if (go.GetComponent<Player>() != null){
                     playerTarget = go.GetComponent<Player>();
                 }
              }

            if (playerTarget != null){

                // distanceFromPlayer is the value Update last computed, so it can lag this scan by
                // up to a frame.
                if (distanceFromPlayer <= warningRange){
                   patrol.patrolMode = 0; 
                   patrol.npcController.FollowTarget(playerTarget.transform);
                     if (distanceFromPlayer <= atackRange){
                        // Skips starting another loop while one is flagged as running.
                        if (!isAtacking){
                           StartCoroutine(Atack());
                        }
                     }else{
                         // Clearing the flag makes a running Atack loop exit at its next check.
                         isAtacking = false;  
                     }                      
               }
               
            }else{
                patrol.patrolMode = 1; 
            }
            yield return new WaitForSeconds(1f);
        }
    }



    IEnumerator Atack(){

        yield return new WaitForSeconds(atackDelay);

        // The flag goes up only after atackDelay, so it stays false during the opening wait.
        isAtacking = true;

        while (isAtacking && playerTarget != null){

            // Integer Range excludes 5, so ram is 0 to 4: only 2, one chance in five, gives the
            // normal hit and the other four give the special hit.
            int ram = Random.Range(0,5);
            if (ram == 2){
               enemyController.Atack();
               playerTarget.GetDamage(damage);
            }else{
               enemyController.SpecialAtack();
               // With the default damage 3, 3 × 1.5 = 4.5 truncates to 4.
               playerTarget.GetDamage((int)(damage*1.5f));
            }            

            yield return new WaitForSeconds(atackRate);
        }


        // Reached when the flag was cleared or the target lost; the trailing wait delays nothing
        // else.
        isAtacking = false;
        yield return new WaitForSeconds(atackPosDelay);

    }

    public void TakeDamage(int damage){
       hp = hp - damage;
      // Any hp at or below zero counts as dead, so with the default hp of 0 the first hit kills.
      if (hp <=0){
         GameController.Instance.AddEnemy();
         StopAllCoroutines();
         enemyController.Die();
      }else{
         enemyController.GetHit();
      }
    }

    public void SetWayPoints(Transform[] route){
       patrol.wayPoints = route;
    }



}
