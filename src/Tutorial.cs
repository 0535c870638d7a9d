/*
 * Marks a tutorial point. While tutorial mode is on and the player enters, it registers itself in
 * GBL.tutorial, resets its pressed flags and asks the game manager to show the prompt named by
 * tutorialType; leaving clears GBL.tutorial.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour 
{
	public string tutorialType;

	private bool isUpPressed = false;
	private bool isDownPressed = false;
	private bool toggle = false;

	void OnTriggerEnter(Collider other) 
	{
		if (!GBL.IS_TUTORIAL_ON || !other.CompareTag("Player"))
			return;
		GBL.tutorial = this;
		isUpPressed = false;
		isDownPressed = false;
		// Matching is case-sensitive; any other value shows no prompt but still sets GBL.tutorial.
		if (tutorialType.Equals("Up"))
		{
			GBL.GAME_MANAGER.ShowTutorialUp();
		}
		else if (tutorialType.Equals("Down"))
		{
			GBL.GAME_MANAGER.ShowTutorialDown();
		}
		else if (tutorialType.Equals("Left"))
		{
			GBL.GAME_MANAGER.ShowTutorialLeft();
			GBL.IS_LEFT = false;
		}
		else if (tutorialType.Equals("Right"))
		{
			GBL.GAME_MANAGER.ShowTutorialRight();
			GBL.IS_RIGHT = false;
		}
	}

	void OnTriggerExit()
	{
		if (!GBL.IS_TUTORIAL_ON)
			return;
		GBL.tutorial = null;
	}
}
