/*
 * Spawns copies of a prefab at the target's position at intervals while tracing is on; StartTrace
 * spawns one at once and restarts the timer, StopTrace ends spawning.
 */
using UnityEngine;

public class JumpTracer : MonoBehaviour {

	public bool isTrace;
	public Transform target;
	public GameObject tracePrefab;
	public float traceThreshHold = 0.2f;
	private float lastTime;

	// Use this for initialization
	public void Start ()
	{
		
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// At most one spawn per frame, so with 0.2 and 10 fps spawns come every 0.2 seconds.
		if (isTrace && (Time.time - lastTime) >= traceThreshHold)
		{	
			Instantiate (tracePrefab, target.position, Quaternion.identity);
			lastTime = Time.time;
		}
	}

	public void StartTrace ()
	{	
		isTrace = true;
		Instantiate (tracePrefab, target.position, Quaternion.identity);
		lastTime = Time.time;
	}

	public void StopTrace ()
	{	
		isTrace = false;
	}
}
