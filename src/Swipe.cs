/*
 * Reads touches each frame during play and turns a quick, long enough touch into a swipe: from
 * Began to Ended it must take under 0.5 s and travel over 20 pixels. The larger axis of the travel
 * picks the direction, and the matching Move message goes to EventReceiver, which need not handle
 * it.
 */
using UnityEngine;

public class Swipe : MonoBehaviour
{
	public GameObject EventReceiver;
	
	private Vector2 fingerStartPos = Vector2.zero;
	private float fingerStartTime = 0f;
	/// <summary>
	/// These fields are shared by all touches, so a second finger's Began resets the first finger's
	/// start point and time.
	/// </summary>
	private bool isSwipe = false;
	private float minSwipeDist = 20f;
	private float maxSwipeTime = .5f;

	void Update()
	{
		if (!GBL.GAME_OVER && Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				switch (touch.phase)
				{
				// just started
				case TouchPhase.Began:
					{
						isSwipe = true;
						fingerStartTime = Time.time;
						fingerStartPos = touch.position;
						break;
					}
				// is still moving
				case TouchPhase.Moved:
					{

						break;
					}
				case TouchPhase.Canceled:
					{
						isSwipe = false;
						break;
					}
				case TouchPhase.Ended:
					{
						float gestureTime = Time.time - fingerStartTime;
						float gestureDist = (touch.position - fingerStartPos).magnitude;

						// Example: a touch from (100,100) to (160,110) in 0.3 s travels about 60.8
						// with x dominant, so MoveRight is sent.
						if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
						{
							Vector2 direction = touch.position - fingerStartPos;
							Vector2 swipeType = Vector2.zero;
							if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
							{
								swipeType = Vector2.right * Mathf.Sign(direction.x);
								if (swipeType == Vector2.right)
								{
									Debug.Log("Right");
									EventReceiver.SendMessage("MoveRight", SendMessageOptions.DontRequireReceiver);
									break;
								}
								else
								{
									Debug.Log("Left");
									EventReceiver.SendMessage("MoveLeft", SendMessageOptions.DontRequireReceiver);
									break;	
								}
							}
							else
							{
								swipeType = Vector2.up * Mathf.Sign(direction.y);
								
								if (swipeType == Vector2.up)
								{
									EventReceiver.SendMessage("MoveUp", SendMessageOptions.DontRequireReceiver);
									break;	
								}
								else
								{
									EventReceiver.SendMessage("MoveDown", SendMessageOptions.DontRequireReceiver);
									break;	
								}
							}
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads the scene at build index 0.
	/// </summary>
	void Back()
	{
		Application.LoadLevel(0);
	}
}
