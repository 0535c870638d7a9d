using UnityEngine;

public class RotatingWheel : MonoBehaviour {
	public Transform[] wheels;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		foreach (Transform t in wheels)
		{
			// Ten degrees per frame about local X, so spin speed follows the frame rate.
			t.Rotate(new Vector3(10, 0, 0));
		}
	}
}
