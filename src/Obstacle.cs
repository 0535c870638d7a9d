/*
 * Decides what a player's entry into this obstacle's trigger does. While invisible, nothing
 * happens; otherwise a shield charge is spent, or the player is thrown or falls.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	public bool IsSlide;
	public bool IsVehicle;
	private bool callOnce;
	
	private void OnTriggerEnter(Collider other) {
		if(GBL.IS_INVISIBLE_ON) {
			return;
		}
		if(other.CompareTag("Player")) {
			// The callOnce flag limits the shield charge and the slide throw to a single use per
			// obstacle.
			if(!callOnce && GBL.IS_SHIELD_ON) {
				GBL.SHIELD_VALUE--;
				if(GBL.SHIELD_VALUE < 1) {
					GBL.IS_SHIELD_ON = false;
				}
				callOnce = true;
			} else if(!callOnce && IsSlide) {
				// A sliding player passes under safely and is counted; otherwise PlayerThrow is
				// reached through SendMessage.
				if(!other.gameObject.GetComponent<NewPlayerTest>().slide) {
					other.gameObject.SendMessage("PlayerThrow");
					callOnce = true;
				} else {
					GBL.TRUCK_SLIDE ++;
				}
			}else if(IsVehicle) {
				if(!other.gameObject.GetComponent<NewPlayerTest>().thrown) {
					// Halts every animation under this obstacle's parent before the throw.
					foreach(Animation a in transform.parent.gameObject.GetComponentsInChildren<Animation>()){
						a.Stop();
					}
					other.gameObject.SendMessage("PlayerThrow");
				}
			} else {
				other.gameObject.SendMessage("PlayerFall");
			}
		}
	}
	
	private void OnTriggerStay(Collider other) {
		if(GBL.IS_INVISIBLE_ON || !IsSlide) {
			return;
		}
		if(other.CompareTag("Player")) {
			if(!callOnce && GBL.IS_SHIELD_ON) {
				GBL.SHIELD_VALUE--;
				if(GBL.SHIELD_VALUE < 1) {
					GBL.IS_SHIELD_ON = false;
				}
				callOnce = true;
			} else if(!callOnce && IsSlide && other.gameObject.GetComponent<NewPlayerTest>().jumpAnim) {
				callOnce = true;
				other.gameObject.SendMessage("PlayerThrow");
			}
		}
	}
}
