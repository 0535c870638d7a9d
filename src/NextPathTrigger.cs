using UnityEngine;

public class NextPathTrigger : MonoBehaviour {
	public Directions PathDirection;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player") {
			// Sends AddPaths to this object's own Camera component when the player enters.
			camera.SendMessage("AddPaths" , PathDirection);
			
		}
	}
}
