/*
 * Stand-in for Unity's built-in components and assets that the game touches: audio with a simple
 * play clock, Camera, Animation, Animator, ParticleSystem, Renderer, Material, Texture2D, Mesh.
 * Nothing is drawn or heard; the state the scripts set is kept to be read.
 */
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		bool _playing, _playedOnAwake;
		float _endTime;

		/// <summary>The last clip given to PlayOneShot, kept to be read.</summary>
		public AudioClip LastOneShot { get; private set; }

		public bool isPlaying { get { return _playing && (loop || Time.time < _endTime); } }

		void OnEnable()
		{
			if (playOnAwake && !_playedOnAwake && clip != null) Play();
			_playedOnAwake = true;
		}

		public void Play()
		{
			_playing = clip != null;
			if (_playing) Engine.SoundsStarted.Add(clip);
			_endTime = Time.time + (clip != null ? clip.length : 0f);
		}
		public void Stop() { _playing = false; }
		public void Pause() { _playing = false; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { LastOneShot = oneShot; if (oneShot != null) Engine.SoundsStarted.Add(oneShot); }
	}

	public sealed class Camera : Behaviour
	{
		public float fov = 60f;
	}

	public sealed class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Animator : Behaviour
	{
		/// <summary>The state last asked for, kept to be read.</summary>
		public string State { get; private set; }
		public void Play(string stateName) { State = stateName; }
	}

	public sealed class ParticleSystem : Component
	{
		/// <summary>Particles emitted so far.</summary>
		public int EmittedCount { get; private set; }
		public void Emit(int count) { EmittedCount += count; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public sealed class Material : Object
	{
		public Texture2D mainTexture;
	}

	public sealed class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public sealed class Mesh : Object
	{
		public Color[] colors = new Color[0];
	}
}
