/*
 * Sends the game straight to the MapSelect scene as soon as it starts.
 */
using UnityEngine;

public class PreLoader : MonoBehaviour
{
    void Start()
    {
        Application.LoadLevel("MapSelect");
    }
}
