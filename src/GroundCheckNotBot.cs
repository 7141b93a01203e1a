using UnityEngine;

/// <summary>
/// Feeds grounding from a child trigger to Player1 in a parent.
/// </summary>
public class GroundCheckNotBot : MonoBehaviour {

    Player1 player;

    // Use this for initialization
    void Start()
    {
        player = gameObject.GetComponentInParent<Player1>();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Standing on Player2 counts as ground too.
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Player2")
        {
            player.isGrounded = true;
        }
    }
    /// <summary>
    /// Stay re-sets the flag so it recovers after leaving one of two touching colliders.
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
        // Leaving any one ground collider clears the flag even if another is still touched.
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "Player2")
        {
            player.isGrounded = false;
        }
    }
}
