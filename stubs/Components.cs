// Stand-in for the Unity engine: renderers, camera, sound, animator, particles and canvas. Headless:
// nothing is drawn; an AudioSource prints a line for each sound it starts and each stop.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		/// <summary>The sprite's size times the absolute world scale.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 size = sprite == null ? new Vector3() : sprite.bounds.size;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
			}
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera whose object is tagged MainCamera.</summary>
		public static Camera main { get { return Host.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
	}

	public class AudioSource : Behaviour
	{
		AudioClip mClip;

		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>Setting the clip stops playback.</summary>
		public AudioClip clip
		{
			get { return mClip; }
			set
			{
				Stop();
				mClip = value;
			}
		}

		public void Play()
		{
			isPlaying = true;
			Say("play " + ClipName(mClip));
		}

		public void Stop()
		{
			if (isPlaying)
			{
				isPlaying = false;
				Say("stop " + ClipName(mClip));
			}
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Say(ClipName(oneShot));
		}

		void Say(string what)
		{
			Console.WriteLine("[sound] " + name + ": " + what + " (volume " + volume.ToString("0.0#") + ")");
		}

		static string ClipName(AudioClip audioClip)
		{
			return audioClip == null ? "no clip" : audioClip.name;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>Stand-in only: the state last played.</summary>
		public string playedState { get; private set; }

		public void Play(string stateName)
		{
			playedState = stateName;
		}
	}

	/// <summary>Plays while its object is active.</summary>
	public class ParticleSystem : Component { }

	public class Canvas : Behaviour { }
}
