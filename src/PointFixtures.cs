/*
 * Component carrying a single private occupancy flag for a point.
 */
using UnityEngine;

public class PointFixtures : MonoBehaviour {
	
	private bool isPositionOccupied;
}
