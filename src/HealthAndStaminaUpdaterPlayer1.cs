/*
 * Each physics step, scales Player1's Health and, when the saved isStamina setting is 1, its
 * Stamina onto UI image fills, with 100 as full.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthAndStaminaUpdaterPlayer1 : MonoBehaviour
{
    private Image healthUIFiller;
    private Image staminaUIFiller;
    private Player1 player;

    void Start()
    {
        healthUIFiller = GameObject.Find("FillerHeartPlayer1").GetComponent<Image>();
        if (PlayerPrefs.GetInt("isStamina") == 1)
        {
            staminaUIFiller = GameObject.Find("FillerBlobPlayer1").GetComponent<Image>();
        }
        player = GameObject.Find("Player1").GetComponent<Player1>();
    }

    void FixedUpdate() {
        // Health 75 gives a fillAmount of 0.75.
        healthUIFiller.fillAmount = player.Health / 100f;
        // Must match the test in Start, because staminaUIFiller is only looked up when this
        // setting was 1.
        if (PlayerPrefs.GetInt("isStamina") == 1)
        {
            staminaUIFiller.fillAmount = player.Stamina / 100f;
        }
    }


}
