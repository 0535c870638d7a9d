// The console start: loads the scene, runs frames at the game's rate and turns typed lines into taps, swipes and waits.
using System;
using System.Collections.Generic;
using System.Globalization;
using Prime31;
using UnityEngine;

public static class Program
{
	static readonly Dictionary<string, Vector2> drags = new Dictionary<string, Vector2> {
		{ "left", new Vector2(-100, 0) }, { "right", new Vector2(100, 0) }, { "up", new Vector2(0, 100) }, { "down", new Vector2(0, -100) } };

	public static void Main()
	{
		Host.LoadScene(Scene.Build);
		Frame();
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null && Do(line)) { }
	}

	static void Frame()
	{
		Host.Frame(1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));
	}

	/// <summary>Handles one typed line: NAME [OBJECT], swipe DIRECTION, wait SECONDS, alert BUTTON, show or quit.
	/// Returns false for quit. A freshly loaded scene has its Start first, as input comes in a frame;
	/// each line but wait is followed by one frame, so a tap takes effect.</summary>
	public static bool Do(string line)
	{
		line = line.Trim();
		Host.StartPending();
		int space = line.IndexOf(' ');
		string word = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		float seconds;
		Vector2 drag;
		switch (word)
		{
			case "": return true;
			case "quit": return false;
			case "wait":
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Host.Run(seconds);
				else Console.WriteLine("wait SECONDS");
				return true;
			case "swipe":
				if (!drags.TryGetValue(arg, out drag)) { Console.WriteLine("swipe left|right|up|down"); return true; }
				Scene.gm.swipe.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				Scene.gm.swipe.SendMessage("OnDrag", drag, SendMessageOptions.DontRequireReceiver);
				break;
			case "alert": EtceteraAndroid.answerAlert(arg); break;
			case "show": Show(); break;
			default: Scene.gm.gameObject.SendMessage(word, arg == "" ? null : Scene.Find(arg), SendMessageOptions.DontRequireReceiver); break;
		}
		Frame();
		return true;
	}

	static string Path(Transform t)
	{
		return t.parent == Scene.ui.transform ? t.name : Path(t.parent) + "/" + t.name;
	}

	/// <summary>What the screen shows: the text of every active label, then the runner.</summary>
	static void Show()
	{
		foreach (UILabel label in Scene.ui.GetComponentsInChildren<UILabel>())
			if (label.text != "" && (label != Scene.gm.popUp.messageLabel || Scene.gm.popUp.isPopup))
				Console.WriteLine("[label] " + Path(label.transform) + ": " + string.Join(" / ", label.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)));
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[runner] at {0}, distance {1:F0}, time {2}, speed {3:F2}, coins {4}",
			Scene.gm.playerScript.transform.position, GBL.DISTANCE, GBL.TIME, GBL.PLAYER_SPEED, GBL.COINS));
	}
}
