using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Maps Player1's health and stamina onto UI fill bars.
/// </summary>
public class HealthUpdateNotBot : MonoBehaviour
{
    Image healthUIFiller;
    Image staminaUIFiller;
    Player1 player;

    // Use this for initialization
    void Start()
    {
        healthUIFiller = GameObject.Find("FillerHeartPlayer1").GetComponent<Image>();
        staminaUIFiller = GameObject.Find("FillerBlobPlayer1").GetComponent<Image>();

        player = GameObject.Find("Player1").GetComponent<Player1>();

    }

    void FixedUpdate()
    {
        // Assumes a 0..100 scale; 50 health gives 0.5 fill, and values outside are clamped by
        // Image.
        healthUIFiller.fillAmount = player.Health / 100;
        staminaUIFiller.fillAmount = player.Stamina / 100;
    }
}
