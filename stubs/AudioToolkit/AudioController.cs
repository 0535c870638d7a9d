// Stand-in for the audio toolkit's AudioController: keeps what is playing and prints each sound as a line.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AudioSubItem
{
	public float PitchShift;
}

public class AudioItem
{
	public float Volume = 1f;
	public AudioSubItem[] subItems = { new AudioSubItem() };
}

public static class AudioController
{
	static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
	static readonly HashSet<string> playing = new HashSet<string>();
	static bool paused;

	public static AudioItem GetAudioItem(string name)
	{
		AudioItem item;
		if (!items.TryGetValue(name, out item))
		{
			item = new AudioItem();
			items[name] = item;
		}
		return item;
	}

	public static void Play(string name)
	{
		Play(name, 1f);
	}

	/// <summary>
	/// Only records the name and logs a line, playing no sound; the toolkit's Play returns the
	/// AudioObject it starts, while this one returns nothing.
	/// </summary>
	public static void Play(string name, float volume)
	{
		AudioItem item = GetAudioItem(name);
		playing.Add(name);
		paused = false;
		Debug.Log(string.Format(CultureInfo.InvariantCulture, "[audio] play {0} (volume {1}, item volume {2}, pitch {3})",
			name, volume, item.Volume, item.subItems[0].PitchShift));
	}

	public static void Stop(string name)
	{
		playing.Remove(name);
		Debug.Log("[audio] stop " + name);
	}

	public static void Stop(string name, float fadeOut)
	{
		playing.Remove(name);
		Debug.Log(string.Format(CultureInfo.InvariantCulture, "[audio] stop {0} (fade {1})", name, fadeOut));
	}

	public static bool IsPlaying(string name)
	{
		return !paused && playing.Contains(name);
	}

	public static void PauseAll()
	{
		paused = true;
		Debug.Log("[audio] pause all");
	}
}
