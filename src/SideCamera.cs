using UnityEngine;

public class SideCamera : MonoBehaviour {

	Transform thisTransform;
	public Transform target;

	// Use this for initialization
	public void Start ()
	{
		thisTransform = transform;
	}
	
	// Update is called once per frame
	public void LateUpdate ()
	{	
		// Only z follows the target; LateUpdate reads it after Update movement.
		thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, target.position.z);
	}
}
