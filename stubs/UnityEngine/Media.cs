// Stand-in for Unity 4's looks, sound, animation, saved settings and level loads (UnityEngine):
// nothing is drawn or heard; each keeps the state the scripts in src/ set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public sealed class Texture2D : Texture { }

	public sealed class Material : Object
	{
		public Texture mainTexture;
	}

	// Sends OnBecameInvisible when it leaves the main camera's view.
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		bool seen;

		internal override void Tick(float deltaTime)
		{
			Camera view = Camera.main;
			bool now = enabled && view && view.Sees(transform.position);
			if (seen && !now)
				Host.SendAll(gameObject, "OnBecameInvisible");
			seen = now;
		}
	}

	public sealed class LineRenderer : Renderer
	{
		public readonly List<Vector3> points = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			while (points.Count < count)
				points.Add(Vector3.zero);
			points.RemoveRange(count, points.Count - count);
		}

		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	public sealed class AnimationState
	{
		public float length;
		public float speed = 1;
		public float time;
		internal bool playing;

		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	// Clips are added by the host, as a scene's assets hold them; a playing clip runs on.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }

		public void AddClip(string name, float length) { states[name] = new AnimationState { length = length }; }

		// Stops the others.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
				return false;
			foreach (AnimationState other in states.Values.Where(o => o != s))
				other.playing = false;
			s.playing = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void Rewind(string animation) { this[animation].time = 0; }
		public bool IsPlaying(string animation) { return this[animation] != null && this[animation].playing; }

		public void Rewind()
		{
			foreach (AnimationState s in states.Values)
				s.time = 0;
		}

		public void Stop()
		{
			Rewind();
			foreach (AnimationState s in states.Values)
				s.playing = false;
		}

		internal override void Tick(float deltaTime)
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing))
				s.time += deltaTime * s.speed;
		}
	}

	// Alive while it plays, for its duration.
	public sealed class ParticleSystem : Component
	{
		public float duration = 1;
		public float time;
		public bool isPlaying;
		public bool enableEmission = true;

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.isPlaying = true;
				p.time = 0;
			}
		}

		public void Stop() { isPlaying = false; }
		public bool IsAlive(bool withChildren) { return Systems(withChildren).Any(p => p.isPlaying); }

		internal override void Tick(float deltaTime)
		{
			if (isPlaying && (time += deltaTime) >= duration)
				isPlaying = false;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	// Keeps what it played.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void Play() { played.Add(clip); }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key) { int v; values.TryGetValue(key, out v); return v; }
	}

	// Scenes are not rebuilt: a load records the level asked for, by name or index.
	public static class Application
	{
		public static int loadedLevel;
		public static object levelAsked;

		public static void LoadLevel(string name) { levelAsked = name; }
		public static void LoadLevel(int index) { levelAsked = index; }
	}

	// Drawing goes to the console too.
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { Console.WriteLine("ray from {0} along {1}", start, dir); }
	}
}
