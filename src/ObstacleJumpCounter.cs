/*
 * Counts a drainage or barrier jump, chosen by this object's own tag, when the player enters
 * before game over.
 */
using UnityEngine;

public class ObstacleJumpCounter : MonoBehaviour {

	private void OnTriggerEnter(Collider col) {
		if(col.transform.CompareTag("Player") && !GBL.GAME_OVER) {
			if(transform.CompareTag("Drainage")) {
				GBL.DRAINAGE_JUMP ++;
			} else if(transform.CompareTag("Barriers")) {
				GBL.BARRIERES_JUMP ++;
			}
		}
	}
}
