/*
 * Fires a swap arrow for Player2, matching ArrowTeleportingPlayer1 with the roles reversed.
 * Player2's facing sets the flight direction and sprite mirroring, and the arrow is destroyed
 * after 1.5 seconds. When it touches Player1, the two players exchange positions through the
 * TeleportToPoint scratch object. On Map5 scenes, portals move the arrow to the opposite side.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ArrowTeleportingPlayer2 : MonoBehaviour {
    Player2 player2;
    Player1 player1;
    Rigidbody2D myBody;

    public int arrowSpeed;
    float shootDamage;

    GameObject teleportTo;

    Transform teleportationPoint1;
    Transform teleportationPoint2;

    // Use this for initialization
    void Start()
    {
        myBody = GetComponent<Rigidbody2D>();
        player2 = GameObject.Find("Player2").GetComponent<Player2>();
        player1 = GameObject.Find("Player1").GetComponent<Player1>();
        teleportTo = GameObject.Find("TeleportToPoint");

        // Portals are looked up only on the Map5 scenes.
        if (Application.loadedLevelName.StartsWith("Map5"))
        {
            teleportationPoint1 = GameObject.Find("TpToGreenSide").GetComponent<Transform>();
            teleportationPoint2 = GameObject.Find("TpToRedSide").GetComponent<Transform>();
        }

        // If both flags are set, right wins because it is assigned last; if neither is set, the
        // arrow keeps the Rigidbody2D's existing velocity.
        if (player2.left)
        {
            myBody.velocity = Vector2.left * arrowSpeed;
            transform.localScale = new Vector2(4.5f, 4.5f);
        }
        if (player2.right)
        {
            myBody.velocity = Vector2.right * arrowSpeed;
            transform.localScale = new Vector2(-4.5f, 4.5f);
        }

        Destroy(gameObject, 1.5f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The swap ignores Player1's block state, unlike the damage arrow.
        if (collision.tag == "Player1")
        {
            // TeleportToPoint holds Player1's old position, e.g. P1 (2,0) and P2 (8,0) end up as
            // P1 (8,0) and P2 (2,0).
            teleportTo.transform.position = player1.transform.position;
            player1.transform.position = player2.transform.position;
            player2.transform.position = teleportTo.transform.position;
        }

        if (collision.name == "TpToGreenSide")
        {
            transform.position = new Vector3(teleportationPoint2.position.x - 1.5f, transform.position.y, 0);
        }
        // Lands 1.5 units right of the green-side portal, with y kept.
        if (collision.name == "TpToRedSide")
        {
            transform.position = new Vector3(teleportationPoint1.position.x + 1.5f, transform.position.y, 0);
        }
    }
}
