/*
 * When the player enters this trigger during play, calls AllocatePath on GBL.P_M_G.
 */
using UnityEngine;

public class Remove : MonoBehaviour {
	void OnTriggerEnter(Collider other) {	
		if (other.CompareTag("Player") && !GBL.GAME_OVER) {
			GBL.P_M_G.AllocatePath();
		}
	}
}
