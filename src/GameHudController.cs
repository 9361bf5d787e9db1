/*
 * Copies GameController values into the HUD bars and counters every frame. It shows the fire
 * warning while any spot is active and shows the turn-off button with its remaining presses when a
 * spot is in reach. It reveals the game-over panel once play stops.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class GameHudController : MonoBehaviour
{
    public FillBar playerHpBar;
    public FillBar baseHpBar;
    public TextDisplay enemysCount;
    public TextDisplay dayCount;

    public GameObject fireText;
    public GameObject trunOffButton;
    public GameObject gameOverPanel;
    public TextDisplay trunOfftimes;
    public FillBar trunOffButonFill;

    [ReadOnly] FireSpot spotToTrunOff;

    void Update()
    {
        playerHpBar.UpdateValue(GameController.Instance.playerHp);
        baseHpBar.UpdateValue(GameController.Instance.baseHp);
        enemysCount.UpdateValue(GameController.Instance.enemysCount);
        dayCount.UpdateValue(GameController.Instance.days);

        if (GameController.Instance.activesSpots > 0)
        {
            fireText.SetActive(true);
        }
        else
        {
            fireText.SetActive(false);
        }

        if (GameController.Instance.ShowTrunOffButton)
        {
            trunOffButton.SetActive(true);
            // The spot is remembered here so that button presses, through ReduceTimesTuTrunOff,
            // act on it.
            spotToTrunOff = GameController.Instance.GetSpot;
            trunOfftimes.UpdateValue(spotToTrunOff.timesToOff);
        }
        else
        {
            trunOffButton.SetActive(false);
        }

        if (!GameController.Instance.onGame)
        {
            gameOverPanel.SetActive(true);
        }
    }

    public void ReduceTimesTuTrunOff ()
    {
       if(spotToTrunOff != null)
        {
            spotToTrunOff.ReduceTime();
            // Setting maxFill to the starting press count makes the fill shrink with each press:
            // with 5 needed and 4 left it reads 0.8 when minFill is 0.
            trunOffButonFill.maxFill = spotToTrunOff.hasToComplette;
            trunOffButonFill.UpdateValue(spotToTrunOff.timesToOff);
            trunOfftimes.UpdateValue(spotToTrunOff.timesToOff);
        }
    }
}
