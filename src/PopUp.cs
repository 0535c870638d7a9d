/*
 * Shows a message by tweening a panel in, then tweens it back out after a wait or on request.
 * ShowPopUp sets the text and plays forward; a finished forward tween starts the timed close, and
 * a finished reverse clears isPopup.
 */
using UnityEngine;
using System;
using System.Collections;

public class PopUp : MonoBehaviour {

	public UILabel messageLabel;
	public bool isPopup;

	TweenPosition tweenPosition;
	float waitTime;

	private void Awake () {
		tweenPosition = GetComponent<TweenPosition>();
	}

	// Use this for initialization
	private void Start () {
		GBL.popUp = this;
	}

	private void OnEnable() {
		// OnFinish is hooked only while enabled and unhooked in OnDisable.
		tweenPosition.onFinished += OnFinish;
	}

	private void OnDisable() {
		tweenPosition.onFinished -= OnFinish;
	}

	private void OnFinish(UITweener tween) {
		if(tween.direction == AnimationOrTween.Direction.Forward) {
			StartCoroutine(WaitForPopupClose(waitTime));
		} else if(tween.direction == AnimationOrTween.Direction.Reverse) {
			isPopup = false;
		}
	}

	public void ShowPopUp(string message, float forTime = 2)
	{
		isPopup = true;
		waitTime = forTime;
		messageLabel.text = message;
		tweenPosition.method = UITweener.Method.EaseOut;
		tweenPosition.Play(true);
	}

	public void ClosePopup() {
		if(isPopup) {
			tweenPosition.Toggle();
		}
	}

	private IEnumerator WaitForPopupClose(float forTime)
	{
		yield return new WaitForSeconds(forTime);
		tweenPosition.method = UITweener.Method.EaseIn;
		// Toggle reverses the tween, and the isPopup check stops it from reopening once already
		// closed.
		if(isPopup) {
			tweenPosition.Toggle();
		}
	}
}
