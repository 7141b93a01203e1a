/*
 * Fires a swap arrow for Player1 that deals no damage. It takes Player1's facing for velocity and
 * sprite flip, and is destroyed after 1.5 seconds on every map. When it touches Player2, the two
 * players trade positions, using the TeleportToPoint object as temporary storage. On Map5 it also
 * passes through portals the same way as the damage arrows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ArrowTeleportingPlayer1 : MonoBehaviour {
    Player1 player1;
    Player2 player2;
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
        player1 = GameObject.Find("Player1").GetComponent<Player1>();
        player2 = GameObject.Find("Player2").GetComponent<Player2>();
        // This scene object is used only as a scratch position holder for the swap below; its own
        // transform is overwritten on every hit.
        teleportTo = GameObject.Find("TeleportToPoint");

        // Portal transforms exist only on the Map5 scenes; elsewhere they remain null.
        if (Application.loadedLevelName.StartsWith("Map5"))
        {
            teleportationPoint1 = GameObject.Find("TpToGreenSide").GetComponent<Transform>();
            teleportationPoint2 = GameObject.Find("TpToRedSide").GetComponent<Transform>();
        }

        if (player1.left)
        {
            myBody.velocity = Vector2.left * arrowSpeed;
            transform.localScale = new Vector2(4.5f, 4.5f);
        }
        if (player1.right)
        {
            myBody.velocity = Vector2.right * arrowSpeed;
            transform.localScale = new Vector2(-4.5f, 4.5f);
        }

        // Unlike the damage arrow, there is no Map4 exception here, so this arrow is always
        // removed after 1.5 seconds.
        Destroy(gameObject, 1.5f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player2")
        {
            // A three-step swap: with P1 at (0,0) and P2 at (5,1), temp becomes (0,0), P1 moves to
            // (5,1), and P2 moves to (0,0).
            teleportTo.transform.position = player1.transform.position;
            player1.transform.position = player2.transform.position;
            player2.transform.position = teleportTo.transform.position;
        }

        if (collision.name == "TpToGreenSide")
        {
            // Lands 1.5 units left of the red-side portal at the same height; teleportationPoint2
            // is set only on Map5.
            transform.position = new Vector3(teleportationPoint2.position.x - 1.5f, transform.position.y, 0);
        }
        if (collision.name == "TpToRedSide")
        {
            transform.position = new Vector3(teleportationPoint1.position.x + 1.5f, transform.position.y, 0);
        }
    }
}
