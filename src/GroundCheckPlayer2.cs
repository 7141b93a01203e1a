/*
 * Marks the parent Player2 as grounded while this trigger overlaps a collider tagged Ground or
 * Player1, so standing on the other player also counts.
 */
using UnityEngine;

public class GroundCheckPlayer2 : MonoBehaviour
{
    private Player2 player;

    void Start()
    {
        player = this.gameObject.GetComponentInParent<Player2>();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Player1")
            player.isGrounded = true;
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Player1")
            player.isGrounded = true;
    }

    /// <summary>
    /// Leaving one collider clears the flag even while another still overlaps; OnTriggerStay2D sets
    /// it again on the next physics step.
    /// </summary>
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Player1")
            player.isGrounded = false;
    }
}
