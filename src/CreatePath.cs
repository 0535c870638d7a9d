/*
 * Asks the shared path generator to allocate more path when the player enters this trigger.
 */
using UnityEngine;

public class CreatePath : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			GBL.P_M_G.AllocatePath();
		}
	}
		

	
}
