// Stand-in for Unity's audio: sources and the mixer print what they would have played.
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		string label => clip != null ? clip.name : gameObject.name;

		public void Play()
		{
			if (enabled && gameObject.activeInHierarchy)
				World.Output("[audio] play " + label);
		}

		public void Stop() => World.Output("[audio] stop " + label);
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public bool SetFloat(string name, float value)
		{
			World.Output("[audio] mixer " + name + " " + value.ToString(CultureInfo.InvariantCulture));
			// This always returns true, while Unity returns false when no exposed parameter has
			// this name.
			return true;
		}
	}
}
