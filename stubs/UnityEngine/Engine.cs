// Stand-in for the engine's services: time, application, player prefs, logging, touch input, web
// requests, cameras, animation (named states, no art), materials, particles and the Android Java bridge
// (no Android runtime here: calls are reported).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>The stand-in plays the Android phone the game is built for.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Reloads the scene at the end of the frame; the host's loader builds it again.</summary>
		public static void LoadLevel(int index) { Host.pendingLevel = index; }
		/// <summary>
		/// Only logs and sets the flag that the console loop checks, where Unity's Quit shuts the
		/// player down.
		/// </summary>
		public static void Quit() { Debug.Log("[application] quit"); Host.quitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("[application] open " + url); }
		public static NetworkReachability internetReachability
		{
			// Any available network counts as a local area network here, while Unity can also
			// report a carrier data network.
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
	}

	public enum RuntimePlatform { Android }

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>Kept in playerprefs.json in the folder that CITYRUNNER_DATA names (by default the
	/// user's data folder), written at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("CITYRUNNER_DATA");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CityRunner");
				return Path.Combine(dir, "playerprefs.json");
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					loadedFrom = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { string v; return Values.TryGetValue(key, out v) && int.TryParse(v, out int i) ? i : 0; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteAll() { Values.Clear(); if (File.Exists(loadedFrom)) File.Delete(loadedFrom); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		/// <summary>The touches of this frame, fed by the host; cleared after each frame.</summary>
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	/// <summary>A real HTTP GET; the client honours the usual proxy variables.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> task;
		public WWW(string url) { task = Fetch(url); }

		static async Task<string> Fetch(string url)
		{
			HttpResponseMessage response = await client.GetAsync(url);
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsStringAsync();
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted || task.IsCanceled ? (task.Exception != null ? task.Exception.GetBaseException().Message : "canceled") : null; } }
		public string text { get { return task.Status == TaskStatus.RanToCompletion ? task.Result : ""; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		/// <summary>
		/// Fixed at 800 by 480 in this stub, where Unity gives the camera's size in screen pixels.
		/// </summary>
		public int pixelWidth = 800;
		public int pixelHeight = 480;

		/// <summary>The active camera on an object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Behaviour b in Host.behaviours)
					if (b is Camera && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && b.CompareTag("MainCamera")) return (Camera)b;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// <summary>A plain perspective mapping: screen pixels and a distance ahead of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float w = h * pixelWidth / pixelHeight;
			Vector3 local = new Vector3((p.x / pixelWidth * 2 - 1) * w, (p.y / pixelHeight * 2 - 1) * h, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		public float speed = 1f;
		internal float time, length = 1f;
	}

	/// <summary>Named states made on first use; a clip plays for its length over its speed. No art moves.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing, queued;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					states[name] = s = new AnimationState();
					if (clip != null && clip.name == name) s.length = clip.length;
				}
				return s;
			}
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			this[name].time = 0;
			playing = name;
			queued = null;
			return true;
		}
		/// <summary>
		/// Switches at once with no blend, where Unity fades over 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name) { if (playing != name) Play(name); }
		/// <summary>Plays the state once the one playing ends.</summary>
		public AnimationState CrossFadeQueued(string name) { if (playing == null) Play(name); else queued = name; return this[name]; }
		public void Stop() { playing = null; }
		public bool IsPlaying(string name) { return playing == name; }
		public bool isPlaying { get { return playing != null; } }

		internal void Tick(float dt)
		{
			if (playing == null) return;
			AnimationState s = this[playing];
			s.time += dt * Math.Abs(s.speed);
			if (s.time < s.length) return;
			playing = null;
			if (queued != null) Play(queued);
		}

		public override string ToString() { return playing ?? "(stopped)"; }
	}

	public class Animator : Behaviour { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored here, where Unity makes a texture of that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>No Android runtime here: the Java bridge reports each call.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("[android] new " + className + "(" + string.Join(", ", args) + ")");
		}
		public void Call(string methodName, params object[] args)
		{
			// Only logs the call, where Unity invokes the Java method through JNI.
			Debug.Log("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
		public void Dispose() { }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("[android] " + className + "." + fieldName);
			// Gives a new logging object when asked for an AndroidJavaObject and the type's
			// default for anything else, where Unity reads the Java static field.
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
		}
	}
}
