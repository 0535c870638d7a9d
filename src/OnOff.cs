using UnityEngine;

public class OnOff : MonoBehaviour {
	
	private BoxCollider bc;
	
	// Use this for initialization
	void Start () {
		bc = gameObject.GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so the collider follows invisibility on and off.
		if(GBL.IS_INVISIBLE_ON) {
			bc.enabled = false;
		}else{
			bc.enabled = true;
		}
	}
}
