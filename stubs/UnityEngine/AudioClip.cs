// Stand-in for the engine's AudioClip, written from its callers: a clip with no sound in it.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		private AudioClip()
		{
		}

		public float length
		{
			get
			{
				return frequency > 0 ? (float)samples / frequency : 0f;
			}
		}

		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			return c;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			return true;
		}

		/// <summary>
		/// Gives all zeros, unlike Unity, which copies the clip's stored samples into data.
		/// </summary>
		public bool GetData(float[] data, int offsetSamples)
		{
			System.Array.Clear(data, 0, data.Length);
			return true;
		}
	}
}
