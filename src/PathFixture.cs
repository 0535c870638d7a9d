using UnityEngine;

public class PathFixture : MonoBehaviour {
	
	/// <summary>
	/// Holds scene references only and has no behaviour of its own.
	/// </summary>
	public Transform[] points;			//holds all the 3 path points to spawn the coins.
	public Transform forward;
    public Transform right;
	public Transform left;
	public Transform dummyTransform;
	public Animation[] animations;
}
