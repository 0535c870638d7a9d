/*
 * Declares a private four-value direction enum and nothing else.
 */
using UnityEngine;

public class Directions : MonoBehaviour {
	
	private enum Direction {Forward,Right,Left,Back};
}
