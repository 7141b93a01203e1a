using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the falling-arrow event for the map-select screen using the ArrowForMapSelect prefab. After
/// a random delay, it sets the camera Shake flag and starts 15 coroutines. Each coroutine waits its
/// own random delay and then drops one arrow near FallPoint.
/// </summary>
public class FallingArrowForMapSelect : MonoBehaviour
{
    GameObject Arrow;
    GameObject FallPoint;

    float TimeLeft;

    Animator anim;

    // Use this for initialization
    void Start()
    {
        Arrow = Resources.Load("Prefab/ArrowForMapSelect") as GameObject;
        FallPoint = GameObject.Find("FallPoint");

        // Integer Range gives a first drop after 3 to 9 seconds.
        TimeLeft = Random.Range(3, 10);
        print(TimeLeft);

        anim = GameObject.Find("Main Camera").GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        TimeLeft -= Time.deltaTime;

        if (TimeLeft <= 0)
        {
            InstantiateArrow();
            // Resetting to 1000 seconds makes the event effectively fire once per scene load.
            TimeLeft = 1000f;
        }
    }

    void InstantiateArrow()
    {
        // The coroutines are started together and finish at random times between 0.8 and 2
        // seconds, so the arrows fall staggered.
        for (int x = 0; x < 15; x++)
        {
            anim.SetBool("Shake", true);
            StartCoroutine("TimeInBetween");
        }
    }

    IEnumerator TimeInBetween()
    {
        yield return new WaitForSeconds(Random.RandomRange(0.8f, 2f));

        // The drop x is FallPoint's x ±2.5, with FallPoint's y; each clone lives for 5 seconds.
        GameObject ArrowClone = Instantiate(Arrow, new Vector2(FallPoint.transform.position.x + Random.RandomRange(-2.5f, 2.5f), FallPoint.transform.position.y), Arrow.transform.rotation);
        Destroy(ArrowClone, 5);
    }
}
