using UnityEngine;

/// <summary>
/// The main camera: CamFollow's follow and shake, with the runner's camera target, playing the
/// camera animations the runner asks for.
/// </summary>
public class FollowSmooth : CamFollow {

	public Transform camTarget;

	void JetStart() {
		animation.CrossFade("JetStart");
	}

	void JetEnd() {
		animation.CrossFade("JetEnd");
	}

	void SlideStart() {
		animation.CrossFade("SlideStart");
	}

	void SlideEnd() {
		animation.CrossFade("SlideEnd");
	}
}
