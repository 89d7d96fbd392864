/*
 * Stand-in for the engine's media: audio that plays for its clip's length with no sound output,
 * named animation states whose events reach the object by SendMessage, particle systems that play
 * for their duration, and plain textures, sprites, materials and GL calls that draw nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Settable here; Unity's clip length is read-only and comes from the audio data.
		/// </summary>
		public float length { get; set; }
		public bool UnloadAudioData() { return true; }
	}

	public class AudioSource : Behaviour, ITicking
	{
		float playedFor;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; playedFor = 0; }

		void ITicking.Tick(float deltaTime)
		{
			if(!isPlaying || clip == null) { isPlaying = false; return; }
			playedFor += deltaTime;
			if(playedFor >= clip.length) { if(loop) playedFor = 0; else isPlaying = false; }
		}
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;
		internal float time;
		public float speed { get; set; } = 1;
		public float normalizedTime { get { return clip.length > 0 ? time / clip.length : 1; } set { time = value * clip.length; } }
	}

	/// <summary>Named states built from clips; the first clip added is the default one.</summary>
	public class Animation : Behaviour, ITicking
	{
		// Clips are kept as serialized lists so that Instantiate gives a clone its own states.
		[SerializeField] List<string> names = new List<string>();
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> _states;
		Dictionary<string, AnimationState> states { get { return _states ??= names.Zip(clips).ToDictionary(p => p.First, p => new AnimationState { clip = p.Second }); } }

		public AnimationClip clip { get; set; }
		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

		public void AddClip(AnimationClip clip, string name)
		{
			names.Add(name); clips.Add(clip); _states = null;
			if(this.clip == null) this.clip = clip;
		}

		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.playing; }
		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			if(!states.TryGetValue(animation, out AnimationState s)) return false;
			Stop();
			s.playing = true;
			s.time = 0;
			return true;
		}

		public void Rewind() { foreach(AnimationState s in states.Values) s.time = 0; }
		public void Stop() { foreach(AnimationState s in states.Values) s.playing = false; }

		void ITicking.Tick(float deltaTime)
		{
			foreach(AnimationState s in states.Values.Where(s => s.playing).ToList())
			{
				float from = s.time;
				s.time += deltaTime * s.speed;
				if(s.time >= s.clip.length) { s.time = s.clip.length; s.playing = false; }
				foreach(AnimationEvent e in s.clip.events)
					if(e.time > from && e.time <= s.time || from == 0 && e.time == 0) gameObject.SendMessage(e.functionName);
			}
		}
	}

	public class ParticleSystem : Component, ITicking
	{
		float playedFor;
		public float duration = 1;
		public struct EmissionModule { public bool enabled { get; internal set; } }
		public EmissionModule emission { get { return new EmissionModule { enabled = enableEmission }; } }
		public bool enableEmission { get; set; } = true;
		public bool isPlaying { get; private set; }
		public float playbackSpeed { get; set; } = 1;
		public void Play() { isPlaying = true; playedFor = 0; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Does nothing here; Unity's Clear removes every live particle.
		/// </summary>
		public void Clear() { }

		void ITicking.Tick(float deltaTime)
		{
			if(isPlaying && (playedFor += deltaTime * playbackSpeed) >= duration) isPlaying = false;
		}
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Object
	{
		byte[] data = new byte[0];
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) { }
		public bool LoadImage(byte[] data) { this.data = data; return true; }
		/// <summary>
		/// Returns the bytes last given to LoadImage (empty at first), not a PNG encoded from the
		/// pixels as Unity does.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
		/// <summary>
		/// Does nothing here; Unity copies screen pixels into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public bool SetPass(int pass) { return true; }
	}

	public static class GL
	{
		public const int LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
	}
}
