/*
 * Plays legacy Animation clips, with running and landing at double speed; after a landing
 * cross-fade, Update returns to the running clip once landing stops playing.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour {
    private bool isLandingFinished = true;
	// Use this for initialization
	void Start () {
        animation["Running"].speed = 2f;
        animation["JumpLand"].speed = 2f;
	}
	
	// Update is called once per frame
	void Update () {

        if (!isLandingFinished && !animation.IsPlaying("JumpLand"))
        {
            PlayRun();
            isLandingFinished = true;
        }
	}

    private void PlayRun()
    {
        animation.CrossFade("Running");
    }
    private void PlayJump()
    {
        animation.CrossFade("Jump");
    }
    private void PlayLanding()
    {
        animation.CrossFade("JumpLand");
        // Arms the check in Update, which fires on the first frame JumpLand is no longer playing.
        isLandingFinished = false;
    }

    private void coroutineJumpLand() { 
    
    }
}
