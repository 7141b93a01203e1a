/*
 * Mirrors ArrowPlayer1 for Player2's arrows. Player2's facing sets the velocity and sprite flip,
 * and the arrow self-destructs after 1.5 seconds except on Map4. A hit on a non-blocking Player1
 * takes 4 or 5 health and triggers Player2's hit-particle method. On Map5, touching a portal moves
 * the arrow 1.5 units past the opposite portal.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ArrowPlayer2 : MonoBehaviour {
    Player2 player2;
    Player1 player1;
    Rigidbody2D myBody;

    public int arrowSpeed;
    float shootDamage;

    Transform teleportationPoint1;
    Transform teleportationPoint2;

    // Use this for initialization
    void Start()
    {
        myBody = GetComponent<Rigidbody2D>();
        player2 = GameObject.Find("Player2").GetComponent<Player2>();
        player1 = GameObject.Find("Player1").GetComponent<Player1>();

        // Portals are found only on the Map5 scenes, the only maps that have them.
        if (Application.loadedLevelName.StartsWith("Map5"))
        {
            teleportationPoint1 = GameObject.Find("TpToGreenSide").GetComponent<Transform>();
            teleportationPoint2 = GameObject.Find("TpToRedSide").GetComponent<Transform>();
        }

        // If both facing flags are true, the right-hand branch runs last and its velocity is kept;
        // if neither is true, the velocity stays as it was.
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

        if (Application.loadedLevelName != "Map4")
            Destroy(gameObject, 1.5f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Damage is skipped entirely while Player1.block is true.
        if (collision.tag == "Player1" && player1.block == false)
        {
            // The integer overload gives 4 or 5, never 6.
            shootDamage = Random.Range(4, 6);
            player1.Health -= shootDamage;

            player2.ArrowInstantiateParticleOnPlayer1();
        }

        if (collision.name == "TpToGreenSide")
        {
            // Only the x coordinate jumps: e.g. with TpToRedSide at x=10, the arrow reappears at
            // x=8.5 with its y unchanged.
            transform.position = new Vector3(teleportationPoint2.position.x - 1.5f, transform.position.y, 0);
        }
        if (collision.name == "TpToRedSide")
        {
            transform.position = new Vector3(teleportationPoint1.position.x + 1.5f, transform.position.y, 0);
        }
    }
}
