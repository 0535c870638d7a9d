/*
 * Maps drag events to at most one player move per press. OnPress(true) arms the swipe flag, and
 * the next OnDrag picks up, down, right or left by the larger axis of delta when it exceeds
 * SwipeLength. It then clears the flag even if no move was made.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour
{
	public NewPlayerTest player;
	public float SwipeLength;
	public bool swipe;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnDrag (Vector2 delta)
	{
		if (!GBL.GAME_OVER && swipe)
		{
			if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
			{
				if (delta.y > SwipeLength)
				{
					player.MoveUp();
				}
				else if (delta.y < -SwipeLength)
				{
					player.MoveDown();
				}
			}
			else
			{
				if (delta.x > SwipeLength)
				{
					player.MoveRight();
				}
				else if (delta.x < -SwipeLength)
				{
					player.MoveLeft();
				}
			}
			swipe = false;
		}
	}

	void OnPress (bool flag)
	{
		if (flag)
		{
			swipe = true;
		}
	}
}
