/*
 * Runs a one-time falling-arrow event. After a random delay of whole seconds, it sets the camera
 * Animator's Shake flag and starts 25 coroutines together. Each coroutine waits its own random
 * time and drops one Arrow prefab near FallPoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingArrow : MonoBehaviour
{
    GameObject Arrow;
    GameObject FallPoint;

    float TimeLeft;

    Animator anim;

    // Use this for initialization
    void Start () {
        Arrow = Resources.Load("Prefab/Arrow") as GameObject;
        FallPoint = GameObject.Find("FallPoint");

        // Integer Range gives a delay of 5 to 29 seconds.
        TimeLeft = Random.Range(5, 30);
        print(TimeLeft);

        anim = GameObject.Find("Main Camera").GetComponent<Animator>();
    }
    
    // Update is called once per frame
    void Update () {
        TimeLeft -= Time.deltaTime;

        if (TimeLeft <= 0)
        {
            InstantiateArrow();
            // 1000 seconds pushes the next event far enough away that it acts as a single trigger.
            TimeLeft = 1000f;
        }
    }

    void InstantiateArrow()
    {
        // All 25 coroutines start in the same frame; because their delays differ, the arrows land
        // scattered over 0.8 to 2 seconds instead of one after another.
        for (int x = 0; x < 25; x++)
        {
            anim.SetBool("Shake", true);
            StartCoroutine("TimeInBetween");
        }
    }

    IEnumerator TimeInBetween()
    {
        yield return new WaitForSeconds(Random.RandomRange(0.8f, 2f));

        // A random x offset of ±2.5 around FallPoint spreads the drops; each clone is removed
        // after 3 seconds.
        GameObject ArrowFallingClone = Instantiate(Arrow, new Vector2(FallPoint.transform.position.x + Random.RandomRange(-2.5f, 2.5f), FallPoint.transform.position.y), Arrow.transform.rotation);
        Destroy(ArrowFallingClone, 3);
    }
}
