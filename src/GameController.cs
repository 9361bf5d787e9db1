/*
 * Central game state reached through the static Instance. It exposes player health, base
 * integrity, enemy and day counts, and the fire spot the player can put out now, for the HUD and
 * the fire spots to read and change. Two coroutines from Start advance the day and periodically
 * set a random spot burning while onGame holds. Update ends the game once health or integrity
 * reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static GameController Instance;
    public Player player;
    public int playerHp
    {
        get
        {
            return player.hp;
        }
    }
    public int baseIntegrity;

    public int baseHp 
    {
        get
        {
            return baseIntegrity;
        }
    }
    public int enemys;
    public int enemysCount
    {
        get
        {
            return enemys;
        }
    }

    public int days;
    public int daysCount
    {
        get
        {
            return days;
        }
    }

    public int activesSpots;


    [Title("Basic")]
    public bool onGame = true;

    public bool trunOffButton;
    public bool ShowTrunOffButton
    {
        get
        {
            return trunOffButton;
        }
    }

    [ReadOnly] FireSpot spotToTrunOff;

    public FireSpot GetSpot
    {
        get
        {
            return spotToTrunOff;
        }
        }

    [Title("Gameplay")]
    public List<FireSpot> fires = new List<FireSpot>();

    // =========================================

    void Awake()
    {
        // The first instance to wake becomes Instance; later ones leave it unchanged.
        if (Instance == null) Instance = this;
    }

    void Start()
    {
        StartCoroutine(DayCount());
        StartCoroutine(BrumProbability());
    }

    void Update()
    {
        // The onGame check makes GameOver run only once.
        if (playerHp <= 0 || baseHp <= 0) if (onGame) GameOver();
    }

    // =========================================

    IEnumerator DayCount ()
    {
        while(onGame)
        {
            days += 1;
            // Integer arguments pick the int overload, so a day lasts 60 to 89 whole seconds. The
            // count rises before the wait, so day 1 starts at once.
            yield return new WaitForSeconds(Random.Range(60, 90));
            Debug.Log("Next Day");
        }
    }

    IEnumerator BrumProbability()
    {
        yield return new WaitForSeconds(10);

        while(onGame)
        {
            int ram = Random.Range(0,100);
            // Random.Range(0,100) gives 0–99 and only 1–59 pass, so each 30-second tick has a 59
            // in 100 chance. A pick that is already burning is skipped, not rerolled.
            if(ram > 0 && ram < 60)
            {
                 FireSpot spot = fires[Random.Range(0, fires.Count)];

                 if(!spot.AlredyBuring)
                 {
                     spot.StartBurn();
                     activesSpots += 1;
                 }
            } 
            else
            {
                Debug.Log("Salvado");
            }

            yield return new WaitForSeconds(30);
        }
    }

    [Button(ButtonSizes.Medium)]
    private void ForceBrun()
    {
        if(!fires[0].AlredyBuring)
        {
            fires[0].StartBurn();
            activesSpots += 1;
        }
    }

    // =========================================

    public void AddEnemy() => enemys += 1;

    public void ReduceIntegrity (int intensity)
    {
        // Each intensity point costs two integrity, so a spot of intensity 2 removes 4 per second
        // of burning.
        baseIntegrity -= 2 * intensity;
    }

    void GameOver()
    {
        Debug.Log("GAME OVER");
        onGame = false;
    }

    public void DeactivateSpot () => activesSpots -= 1;

    public void TrunOffButtonStatus (FireSpot spot)
    {
        if(spot == null)
        {
            trunOffButton = false;
            spotToTrunOff = null;
        }
        else
        {
            trunOffButton = true;
            spotToTrunOff = spot;
        }
    }

    public void ReloadGame()
    {
        SceneManager.LoadScene("MainGame");
    }
}
