using UnityEngine;

/// <summary>
/// Only holds an Animator reference; Start and Update are empty.
/// </summary>
public class AnimController : MonoBehaviour
{	
	public Animator animatorController;

	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
	}
}
