/*
 * Sets isGrounded on the Player1 component found on this object or a parent while its trigger
 * touches a Ground- or Player2-tagged collider, and clears it on leaving one.
 */
using UnityEngine;

public class GroundCheckPlayer1 : MonoBehaviour {

    Player1 player;

    void Start()
    {
        player = gameObject.GetComponentInParent<Player1>();

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Player2")
        {
            player.isGrounded = true;
        }
    }

    /// <summary>
    /// Re-asserting on stay puts the flag back on the next physics step if one of two overlapping
    /// surfaces is left while the other is still touched.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Player2")
        {
            player.isGrounded = true;
        }
    }



    void OnTriggerExit2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Player2")
        {
            player.isGrounded = false;
        }
    }


}
