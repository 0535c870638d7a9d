/*
 * Each test builds a few objects in the scene that the base class has just launched and adds one
 * game component to them. It then steps frames through Frames or typed lines and checks the
 * component's effect. Marker.made is a static counter shared by every instance, so any test that
 * counts with it resets it first.
 */
using UnityEngine;
using Xunit;

public class ComponentTests : Game
{
	/// <summary>
	/// Counts Awake calls, so each copy made from a prefab that carries it adds one.
	/// </summary>
	class Marker : MonoBehaviour
	{
		public static int made;
		void Awake() { made++; }
	}

	/// <summary>
	/// Uses a fixed step of 0.06 s, so frame counts convert to time; for example, 34 frames are
	/// 2.04 s.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Host.Frame(0.06f);
	}

	[Fact]
	public void CamerasFollowTheRunnerDuringARun()
	{
		FollowSmooth follow = new GameObject("Follow").AddComponent<FollowSmooth>();
		follow.target = Runner.transform;
		follow.transform.eulerAngles = new Vector3(0, 40, 0);
		SideCamera side = new GameObject("Side").AddComponent<SideCamera>();
		side.transform.position = new Vector3(7, 3, 0);
		side.target = Runner.transform;
		Do("OnPlay", "wait 2");
		Vector3 r = Runner.transform.position, f = follow.transform.position;
		// The runner must have moved, so the camera checks below test following rather than the
		// start pose.
		Assert.True(r.z > 10);
		Assert.Equal(r.z - 10, f.z, 1);
		Assert.Equal(r.y + 5, f.y, 1);
		Assert.Equal(r.x, f.x, 1);
		// The follow camera starts at a yaw of 40 and is expected to end at 0.
		Assert.Equal(0f, follow.transform.eulerAngles.y, 1);
		Assert.Equal(new Vector3(7, 3, r.z), side.transform.position);
	}

	[Fact]
	public void JumpTracerDropsAMarkerEveryThresholdWhileTracing()
	{
		// The tracer targets its own transform, so nothing moves it during the test.
		JumpTracer tracer = new GameObject("Tracer").AddComponent<JumpTracer>();
		tracer.target = tracer.transform;
		tracer.tracePrefab = new GameObject("Mark");
		tracer.tracePrefab.AddComponent<Marker>();
		Marker.made = 0;
		tracer.StartTrace();
		// StartTrace drops the first marker at once; the counts that follow fit one more every
		// four frames (0.24 s).
		Assert.Equal(1, Marker.made);
		Frames(3);
		Assert.Equal(1, Marker.made);
		Frames(1);
		Assert.Equal(2, Marker.made);
		Frames(8);
		Assert.Equal(4, Marker.made);
		tracer.StopTrace();
		Frames(8);
		Assert.Equal(4, Marker.made);
	}

	[Fact]
	public void RotatingWheelSpinsEachWheelTenDegreesAFrame()
	{
		// Three frames give 30 degrees whatever the 0.06 s step, so the spin is a fixed amount per
		// frame.
		RotatingWheel car = new GameObject("Car").AddComponent<RotatingWheel>();
		car.wheels = new[] { new GameObject("W1").transform, new GameObject("W2").transform };
		Frames(3);
		foreach (Transform w in car.wheels) Assert.Equal(30f, w.eulerAngles.x, 2);
	}

	[Fact]
	public void AnimationSpeedGoesBackToRunningAfterTheLanding()
	{
		GameObject go = new GameObject("Thief");
		Animation anim = go.AddComponent<Animation>();
		go.AddComponent<AnimationSpeed>();
		// The first frame runs the components' start-up before the message arrives.
		Frames(1);
		go.SendMessage("PlayLanding");
		Frames(8);
		// At 0.48 s after the landing message the landing clip still plays; by 0.6 s it is back to
		// running.
		Assert.True(anim.IsPlaying("JumpLand"));
		Frames(2);
		Assert.True(anim.IsPlaying("Running"));
	}

	[Fact]
	public void Remove1DestroysItsParentTwoSecondsAfterAColliderLeaves()
	{
		GameObject parent = new GameObject("Piece"), trigger = new GameObject("Trigger");
		trigger.transform.parent = parent.transform;
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<Remove1>();
		// With center 0.5 and height 1, the body's box spans y 0 to 1 and overlaps the trigger's
		// unit box at the origin. The two warm-up frames therefore report an enter. After the move
		// to z 5, the next frame's physics step finds no overlap and sends the exit.
		CharacterController body = new GameObject("Body").AddComponent<CharacterController>();
		body.center = new Vector3(0, 0.5f, 0);
		body.height = 1;
		Frames(2);
		body.Move(new Vector3(0, 0, 5));
		Frames(34);
		// Destroyed objects convert to false, so this brackets the delay: still alive at 2.04 s,
		// gone by 2.16 s.
		Assert.True(parent);
		Frames(2);
		Assert.False(parent);
		Assert.False(trigger);
	}

	[Fact]
	public void SetActiveRecursivelySetsEveryChild()
	{
		GameObject root = new GameObject("Root"), child = new GameObject("Child"), leaf = new GameObject("Leaf");
		child.transform.parent = root.transform;
		leaf.transform.parent = child.transform;
		Utility.setActiveRecursively(root, false);
		Assert.False(root.activeSelf || child.activeSelf || leaf.activeSelf);
		// Turning the leaf off on its own checks that reactivation still reaches a child that was
		// switched off separately.
		leaf.SetActive(false);
		Utility.setActiveRecursively(root, true);
		Assert.True(root.activeSelf && child.activeSelf && leaf.activeSelf);
	}
}
