// Stand-in for Unity's player services: saved keys, application, input, camera, animation and audio.
// The example sets the input and the platform; the camera is a plain one looking along +z.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	/// <summary>Keys kept in memory, read from a file at first use and written to it on Save and on Quit.</summary>
	public static class PlayerPrefs {
		static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
		static Dictionary<string, int> keys;

		/// <summary>The file the keys live in (setting PLAYERPREFS_FILE); a new one is read afresh.</summary>
		public static string path { get { return file; } set { file = value; keys = null; } }

		static Dictionary<string, int> Keys {
			get {
				return keys ?? (keys = File.Exists(file)
					? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>());
			}
		}
		public static int GetInt(string key, int defaultValue = 0) { return Keys.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Keys[key] = value; }
		public static bool HasKey(string key) { return Keys.ContainsKey(key); }
		public static void Save() { File.WriteAllLines(file, Keys.Select(p => p.Key + "=" + p.Value)); }
	}

	public enum RuntimePlatform { LinuxEditor, WindowsPlayer, IPhonePlayer, Android }

	public static class Application {
		public static bool isEditor = true;
		public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
		/// <summary>Set by Quit: the example's run ends.</summary>
		public static bool quitting;
		public static void Quit() {
			PlayerPrefs.Save();
			quitting = true;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch {
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>What the example feeds: the mouse's button 0 and position, or the touches.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseHeld, mouseUp;
		public static Touch[] touches = new Touch[0];
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	/// <summary>A perspective camera looking along +z at its position, on a fixed screen of 800 x 600 pixels.</summary>
	public class Camera : Behaviour {
		public const float width = 800, height = 600;
		public float fieldOfView = 60;

		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
		/// <summary>World units per pixel at a depth of 1.</summary>
		float Slope { get { return (float)Math.Tan(fieldOfView * Math.PI / 360) / (height / 2); } }
		Vector3 Through(Vector3 p) { return new Vector3((p.x - width / 2) * Slope, (p.y - height / 2) * Slope, 1); }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, Through(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + Through(position) * position.z; }
		public Vector3 WorldToScreenPoint(Vector3 position) {
			var d = position - transform.position;
			return new Vector3(d.x / d.z / Slope + width / 2, d.y / d.z / Slope + height / 2, d.z);
		}
	}

	public class AnimationState {
		public float speed = 1;
		public float length = 1;
	}

	/// <summary>Clips by name with a length; Play runs one for its length at its speed.</summary>
	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float until;

		internal override void Created() { states = states.ToDictionary(s => s.Key, s => new AnimationState { speed = s.Value.speed, length = s.Value.length }); }
		/// <summary>Stands for AddClip(AnimationClip, name): a clip is only its length here.</summary>
		public void AddClip(string name, float length) { states[name] = new AnimationState { length = length }; }
		public AnimationState this[string name] { get { return states.TryGetValue(name, out var s) ? s : null; } }
		public void Play(string name) {
			playing = name;
			until = Time.time + states[name].length / states[name].speed;
		}
		public bool isPlaying { get { return playing != null && Time.time < until; } }
		public bool IsPlaying(string name) { return name == playing && isPlaying; }
	}

	/// <summary>Plays its clip from its creation; only the clip's length is kept.</summary>
	public class AudioSource : Behaviour {
		public float clipLength = 1;
		float start;
		internal override void Created() { start = Time.time; }
		public bool isPlaying { get { return Time.time < start + clipLength; } }
	}

	public static class AudioListener {
		public static bool pause;
	}
}
