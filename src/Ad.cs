/*
 * Declares an empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ad : MonoBehaviour {
}
