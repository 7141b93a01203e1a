/*
 * Applies knockback between the two fighters. Every frame, Update checks each player's push flag
 * together with that player's facing and starts a delayed coroutine. The coroutine stops the other
 * fighter's body and pushes it sideways. Player2 keeps pushPlayer1 raised for 0.1 s, so one
 * coroutine may start on each frame of that window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PushPlayer : MonoBehaviour
{
    private Player1 player1;
    private Player2 player2;
    private Rigidbody2D player1rb , player2rb;

    void Start()
    {
        player1rb = GameObject.Find("Player1").GetComponent<Rigidbody2D>();
        player2rb = GameObject.Find("Player2").GetComponent<Rigidbody2D>();
        
        player1 = GameObject.Find("Player1").GetComponent<Player1>();
        player2 = GameObject.Find("Player2").GetComponent<Player2>();
    }

    void Update()
    {
        // Player2's Moving always sets one of left and right and clears the other, so only one
        // push direction starts for Player2.
        if(player2.left == true)
        {
            if(player2.pushPlayer1 == true)
            {
                print("PushPlayer1");
                StartCoroutine("Wait1");
            }
        }

        if(player2.right == true)
        {
            if(player2.pushPlayer1 == true)
            {
                print("PushPlayer1");
                StartCoroutine("Wait2");
            }
        }

        if(player1.left == true)
        {
            if(player1.pushPlayer2 == true)
            {
                print("PushPlayer2");
                StartCoroutine("Wait3");
            }
        }

        if(player1.right == true)
        {
            if(player1.pushPlayer2 == true)
            {
                print("PushPlayer2");
                StartCoroutine("Wait4");
            }
        }
    }

    /// <summary>
    /// After 0.3 s the target's velocity is zeroed, so the small force is the only push left at
    /// that moment. Wait1 and Wait3 push toward negative x, and Wait2 and Wait4 toward positive x.
    /// </summary>
    IEnumerator Wait1()
    {
        yield return new WaitForSeconds(0.3f);
        player1rb.velocity = Vector3.zero;
        player1rb.AddForce(new Vector3(-0.055f,0));
    }
    IEnumerator Wait2()
    {
        yield return new WaitForSeconds(0.3f);
        player1rb.velocity = Vector3.zero;
        player1rb.AddForce(new Vector3(0.055f,0));
    }
    IEnumerator Wait3()
    {
        yield return new WaitForSeconds(0.3f);
        player2rb.velocity = Vector3.zero;
        player2rb.AddForce(new Vector3(-0.055f,0));
    }
    IEnumerator Wait4()
    {
        yield return new WaitForSeconds(0.3f);
        player2rb.velocity = Vector3.zero;
        player2rb.AddForce(new Vector3(0.055f,0));
    }
}
