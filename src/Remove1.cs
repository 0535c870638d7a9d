using UnityEngine;

public class Remove1 : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Destroys the parent two seconds after any collider leaves this trigger.
	/// </summary>
	void OnTriggerExit() {
		Destroy(gameObject.transform.parent.gameObject, 2);
	}
}
