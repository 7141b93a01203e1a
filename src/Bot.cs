/*
 * Drives Player2 as a computer opponent by setting its hInput field and calling its Moving,
 * Jumping, Attacking, Shooting and Block methods every physics step. Movement comes from rare
 * random walks toward a player found by raycasts on playerLayer, each ended by a timed coroutine,
 * and from named jump triggers that start scripted move-and-jump coroutines. While those scripted
 * coroutines run, canNormalwalk stays false so random walks cannot override them. When standing
 * still, the bot randomly blocks, jumps, attacks or shoots, based on Player1's flags and Player2's
 * range and stamina. Coroutines can be started repeatedly, so several timers may be pending and
 * each later resets hInput.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bot : MonoBehaviour
{
    Player2 player2script;
    Player1 player1script;
    public LayerMask playerLayer;
    bool once;

    /// <summary>
    /// Gate for the random walk in FixedUpdate: cleared when a jump trigger is touched and set
    /// again only at the end of the jump coroutines.
    /// </summary>
    bool canNormalwalk;

    // Use this for initialization
    void Start()
    {
        player1script = GameObject.Find("Player1").GetComponent<Player1>();
        player2script = GameObject.Find("Player2").GetComponent<Player2>();

        canNormalwalk = true;

        // Starts with a short walk left; StopWalking halts it after 0.15 to 0.5 seconds.
        WalkLeft();
    }

    void FixedUpdate()
    {
        // && binds tighter than ||, so this reads (Health < 40 and a PotionGreen exists) or
        // (Stamina < 30 and a PotionGreen exists), and the bot then heads left every step.
        if (player2script.Health < 40 && GameObject.Find("PotionGreen") != null || player2script.Stamina < 30f && GameObject.Find("PotionGreen") != null)
        {
            player2script.hInput = -1;
            player2script.Moving(-1);
        }

        // The integer Range gives 1 to 49, so a walk is tried about once in 49 physics steps.
        if (Random.Range(1,50) == 1 && canNormalwalk == true)
        {
            Debug.Log("Walk");

            // Three parallel rays, 20 units long, at the bot's height and 2 units above and below,
            // catch a target even when it is jumping or lower. The bot walks toward whichever side
            // has a hit.
            if
                (Physics2D.Raycast(transform.position, new Vector3(-1, 0, 0), 20, playerLayer)
                || Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y - 2f, 0), new Vector3(-1, 0, 0), 20, playerLayer)
                || Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y + 2f, 0), new Vector3(-1, 0, 0), 20, playerLayer))
            {
                Debug.Log("WalkLeft");
                WalkLeft();
            }

            // If both sides report a hit, both walks run and the right one, called second, sets
            // the final hInput. Each walk starts its own StopWalking timer.
            if 
                (Physics2D.Raycast(transform.position, new Vector3(1, 0, 0), 20, playerLayer)
                || Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y - 2f, 0), new Vector3(1, 0, 0), 20, playerLayer)
                || Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y + 2f, 0), new Vector3(1, 0, 0), 20, playerLayer))
            {
                Debug.Log("WalkRight");
                WalkRight();
            }
        }

        // An early return skips the block animation and all idle actions while Player1 blocks or
        // Player2 has under 5 stamina.
        if (player1script.block || player2script.Stamina < 5)
            return;

        player2script.anim.SetBool("Block", player2script.block);

        //If player2 is standing still then make random stuffs ...
        if (player2script.hInput == 0)
        {

            // About a 1 in 24 chance per step to block a Player1 attack, and only when in range
            // and not already attacking or blocking.
            if (player1script.attack == true && player2script.attack == false
                && Random.Range(1, 25) == 1
                && player2script.block == false
                && player2script.inRangewithPlayer == true) //Check if player is attacking and bot can defend
            {
                player2script.Block(true);
                // The block is lifted after a random 0.75 to 2 seconds.
                StartCoroutine("StopBlock");
            }
            // The argument 2 is passed on the chosen step and 0 on every other idle step; the same
            // pattern is used for Attacking and Shooting below.
            if (player1script.shoot == true && Random.Range(1, 30) == 1)
            {
                player2script.Jumping(2);
            }
            else
            {
                player2script.Jumping(0);
            }

            if (player2script.inRangewithPlayer == true && Random.Range(1, 30) == 1
                && player2script.block == false)
            {
                player2script.Attacking(2);
            }
            else
            {
                player2script.Attacking(0);
            }

            //SHOOT

            if (player2script.inRangewithPlayer == false && player2script.shoot == false && Random.Range(1, 45) == 1 && Physics2D.Raycast(transform.position, new Vector3(-1, 0, 0), 20, playerLayer))
            {               
               player2script.Shooting(2);
            }
            else
            {
                player2script.Shooting(0);
            }
            // The same test is repeated with the ray cast to the right.
            if (player2script.inRangewithPlayer == false && player2script.shoot == false && Random.Range(1, 45) == 1 && Physics2D.Raycast(transform.position, new Vector3(1, 0, 0), 20, playerLayer))
            {
                player2script.Shooting(2);
            }
            else
            {
                player2script.Shooting(0);
            }
        } //If Player2 not walking on 0 key
    }

    void WalkLeft()
    {
        player2script.hInput = -1;
        player2script.Moving(-1);
        // Abs makes the animator value 1 for both directions and 0 when stopped.
        player2script.anim.SetInteger("hInput", Mathf.Abs(player2script.hInput));
        StartCoroutine("StopWalking");
    }    

    void WalkRight()
    {
        player2script.hInput = 1;
        player2script.Moving(1);
        player2script.anim.SetInteger("hInput", Mathf.Abs(player2script.hInput));
        StartCoroutine("StopWalking");
    }

    /// <summary>
    /// The float Range picks a walk length anywhere from 0.15 to 0.5 seconds before input returns
    /// to 0.
    /// </summary>
    IEnumerator StopWalking()
    {
        yield return new WaitForSeconds(Random.Range(0.15f , 0.50f));
        player2script.hInput = 0;
        player2script.Moving(0);
        player2script.anim.SetInteger("hInput", Mathf.Abs(player2script.hInput));
    }

    IEnumerator StopBlock()
    {
        yield return new WaitForSeconds(Random.Range(0.75f, 2f));
        player2script.Block(false);
    }

    /// <summary>
    /// Stay callbacks fire on every physics step while the bot overlaps a trigger, so the jump
    /// coroutines can be started several times during one contact.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == "JumpLeft")
        {
            canNormalwalk = false;

            if (player2script.Stamina < 3 || Random.Range(1, 3) == 1)
                player2script.hInput = -1;

            player2script.Jumping(2);

            player2script.hInput = -1;
            player2script.Moving(-1);

            StartCoroutine("JumpLeft");
        }
        if (collision.name == "JumpRight")
        {
            canNormalwalk = false;

            // Integer Range(1, 3) returns 1 or 2, a 50% roll.
            if (player2script.Stamina < 3 || Random.Range(1, 3) == 1)
                player2script.hInput = 1;

            player2script.Jumping(2);

            player2script.hInput = 1;
            player2script.Moving(1);

            StartCoroutine("JumpRight");
        }
        if (collision.name == "JumpRightorLeft")
        {
            canNormalwalk = false;

            // Two leftward rays, at the bot's height and 1.5 units lower, choose the jump
            // direction toward a detected player; if both sides hit, both coroutines start.
            if (Physics2D.Raycast(transform.position, new Vector3(-1, 0, 0), 20, playerLayer) 
                ||  Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y - 1.5f, 0), new Vector3(-1, 0, 0), 20, playerLayer))
            {
                StartCoroutine("StopMouvementLeft");
            }
            if (Physics2D.Raycast(transform.position, new Vector3(1, 0, 0), 20, playerLayer)
                || Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y - 1.5f, 0), new Vector3(1, 0, 0), 20, playerLayer))
            {
                StartCoroutine("StopMouvementRight");
            }
        }
    }

    /// <summary>
    /// Re-applies leftward movement at 0, 0.25 and 0.5 seconds, then stops after 0.55 seconds in
    /// total and re-enables random walking.
    /// </summary>
    IEnumerator JumpLeft()
    {
        player2script.Jumping(2);

        player2script.hInput = -1;
        player2script.Moving(-1);

        yield return new WaitForSeconds(0.25f);
        player2script.hInput = -1;
        player2script.Moving(-1);
        yield return new WaitForSeconds(0.25f);
        player2script.hInput = -1;
        player2script.Moving(-1);

        yield return new WaitForSeconds(0.05f);

        player2script.hInput = 0;
        player2script.Moving(0);

        canNormalwalk = true;
    }    
    /// <summary>
    /// Same as JumpLeft, except the last wait is 0.25 seconds, so the run takes 0.75 seconds.
    /// </summary>
    IEnumerator JumpRight()
    {
        player2script.Jumping(2);

        player2script.hInput = 1;
        player2script.Moving(1);

        yield return new WaitForSeconds(0.25f);
        player2script.hInput = 1;
        player2script.Moving(1);
        yield return new WaitForSeconds(0.25f);
        player2script.hInput = 1;
        player2script.Moving(1);
        yield return new WaitForSeconds(0.25f);

        player2script.hInput = 0;
        player2script.Moving(0);

        canNormalwalk = true;
    }

    /// <summary>
    /// Reached from JumpRightorLeft, it jumps left and keeps moving left for 0.75 seconds, then
    /// clears input and restores canNormalwalk.
    /// </summary>
    IEnumerator StopMouvementLeft()
    {
        player2script.Moving(-1);
        player2script.hInput = -1;

        player2script.Jumping(2);

        yield return new WaitForSeconds(0.25f);
        player2script.Moving(-1);
        player2script.hInput = -1;
        yield return new WaitForSeconds(0.25f);
        player2script.Moving(-1);
        player2script.hInput = -1;
        yield return new WaitForSeconds(0.25f);

        player2script.hInput = 0;
        player2script.Moving(0);

        canNormalwalk = true;
    }
    IEnumerator StopMouvementRight()
    {
        player2script.Moving(1);
        player2script.hInput = 1;

        player2script.Jumping(2);

        yield return new WaitForSeconds(0.25f);
        player2script.Moving(1);
        player2script.hInput = 1;
        yield return new WaitForSeconds(0.25f);
        player2script.Moving(1);
        player2script.hInput = 1;
        yield return new WaitForSeconds(0.25f);

        player2script.hInput = 0;
        player2script.Moving(0);

        canNormalwalk = true;
    }
}
