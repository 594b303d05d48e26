// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use (animation,
// audio, physics bodies, particles, GUI elements, camera) and the assets they point at. Art is blank:
// clips, sounds and textures are placeholders with a name and a length or size. Written from the
// scripts' calls; the real engine is not here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	/// <summary>A placeholder clip: a name and a length in seconds.</summary>
	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		public float length { get { return clip.length; } }
		public WrapMode wrapMode;
	}

	/// <summary>Each frame the playing state's time grows by deltaTime x speed; past its length a
	/// non-looping clip stops and its time falls back to 0.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name) && clip != null && clip.name == name) AddClip(clip, name);
				return states.TryGetValue(name, out AnimationState s) ? s : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode };
		}

		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing != null && playing.name == name; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { return CrossFade(name); }

		/// <summary>Starts the clip from 0 unless it is the one playing.</summary>
		public bool CrossFade(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			if (playing != s) s.time = 0;
			playing = s;
			return true;
		}

		public void Stop()
		{
			if (playing != null) playing.time = 0;
			playing = null;
		}

		internal override void Tick(float deltaTime)
		{
			if (playing == null) return;
			playing.time += deltaTime * playing.speed;
			if (playing.time < playing.length) return;
			if (playing.wrapMode == WrapMode.Loop) playing.time -= playing.length;
			else Stop();
		}

		internal override void Cloned()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> pair in states)
				copy[pair.Key] = new AnimationState { name = pair.Value.name, clip = pair.Value.clip, speed = pair.Value.speed, wrapMode = pair.Value.wrapMode };
			states = copy;
			playing = null;
		}
	}

	/// <summary>A placeholder sound: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1, volume = 1, panLevel = 1;
		float playedFor = -1;

		public bool isPlaying { get { return playedFor >= 0; } }
		public void Play() { playedFor = clip != null ? 0 : -1; }
		public void Stop() { playedFor = -1; }

		internal override void Tick(float deltaTime)
		{
			if (playedFor < 0) return;
			playedFor += deltaTime * pitch;
			if (!loop && playedFor >= clip.length) playedFor = -1;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7, sleepVelocity = 0.14f;
		public bool isKinematic;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 position) { this.position = position; }
		/// <summary>A force changes the velocity by force / mass over one fixed step.</summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public class Collider : Behaviour { }

	public class CharacterController : Collider { }

	public class HingeJoint : Component
	{
		public Rigidbody connectedBody;
	}

	/// <summary>Plays from its creation until its duration has passed, unless it loops.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		float elapsed;
		public bool isPlaying { get { return loop || elapsed < duration; } }
		internal override void Tick(float deltaTime) { elapsed += deltaTime; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// <summary>Pixels from the bottom left, z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float z = Math.Abs(p.z) < 1e-5f ? 1e-5f : p.z;
			return new Vector3(Screen.width / 2f + p.x / z * scale, Screen.height / 2f + p.y / z * scale, p.z);
		}
	}
}
