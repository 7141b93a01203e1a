/*
 * Moves an arrow fired by Player1 and applies its hit. On spawn, Player1's facing sets the arrow's
 * horizontal velocity and mirrors its sprite, and the arrow is set to be destroyed after 1.5
 * seconds on every map except Map4. If it touches Player2 while Player2 is not blocking, it
 * subtracts random damage and asks Player1 to spawn the hit particle. On Map5 scenes, touching a
 * portal moves the arrow just past the opposite portal at the same height.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ArrowPlayer1 : MonoBehaviour {
    Player1 player1;
    Player2 player2;
    Rigidbody2D myBody;

    public int arrowSpeed;
    float shootDamage;

    Transform teleportationPoint1;
    Transform teleportationPoint2;

    // Use this for initialization
    void Start() {
        myBody = GetComponent<Rigidbody2D>();
        player1 = GameObject.Find("Player1").GetComponent<Player1>();
        player2 = GameObject.Find("Player2").GetComponent<Player2>();

        // Portal transforms are looked up only on the Map5 scenes; elsewhere they stay null.
        if (Application.loadedLevelName.StartsWith("Map5"))
        {
            teleportationPoint1 = GameObject.Find("TpToGreenSide").GetComponent<Transform>();
            teleportationPoint2 = GameObject.Find("TpToRedSide").GetComponent<Transform>();
        }

        // The flags are checked in turn, so if both are set, right wins; if neither is set, the
        // velocity is left unchanged. Negative x scale mirrors the sprite for rightward flight.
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

        // On Map4 no timed destroy is scheduled here, so the arrow lives on until something else
        // removes it.
        if(Application.loadedLevelName != "Map4")
            Destroy(gameObject, 1.5f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player2" && player2.block == false)
        {
             // Integer Random.Range excludes its upper bound, so damage is 4 or 5.
             shootDamage = Random.Range(4,6);
             player2.Health -= shootDamage;

             player1.ArrowInstantiateParticleOnPlayer2();
        }

        // The portal fields are filled only on Map5 scenes, so these branches depend on the
        // portals existing only there.
        if (collision.name == "TpToGreenSide")
        {
            transform.position = new Vector3(teleportationPoint2.position.x - 1.5f, transform.position.y, 0);
        }
        if (collision.name == "TpToRedSide")
        {
            transform.position = new Vector3(teleportationPoint1.position.x + 1.5f, transform.position.y, 0);
        }
    }
}
