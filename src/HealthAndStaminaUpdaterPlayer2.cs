/*
 * Each physics step, scales Player2's Health and, when the saved isStamina setting is 1, its
 * Stamina onto UI image fills, with 100 as full.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthAndStaminaUpdaterPlayer2 : MonoBehaviour
{
    private Image healthUIFiller;
    private Image staminaUIFiller;
    private Player2 player;

    void Start()
    {
        healthUIFiller = GameObject.Find("FillerHeartPlayer2").GetComponent<Image>();
        if (PlayerPrefs.GetInt("isStamina") == 1)
        {
            staminaUIFiller = GameObject.Find("FillerBlobPlayer2").GetComponent<Image>();
        }
        player = GameObject.Find("Player2").GetComponent<Player2>();
    }

    void FixedUpdate() {
        // Health 40 gives a fillAmount of 0.4.
        healthUIFiller.fillAmount = player.Health / 100f;
        // Must match the test in Start, because staminaUIFiller is only looked up when this
        // setting was 1.
        if (PlayerPrefs.GetInt("isStamina") == 1)
        {
            staminaUIFiller.fillAmount = player.Stamina / 100f;
        }
    }


}
