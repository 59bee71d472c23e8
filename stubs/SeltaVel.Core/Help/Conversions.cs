// Replacement for the framework's Conversions (guids to and from ints, times to text), written from its callers.
using System;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Help
{
	public static class Conversions
	{
		public static int[] GuidToInts(this Guid guid)
		{
			byte[] bytes = guid.ToByteArray();
			return new int[]
			{
				BitConverter.ToInt32(bytes, 0),
				BitConverter.ToInt32(bytes, 4),
				BitConverter.ToInt32(bytes, 8),
				BitConverter.ToInt32(bytes, 12)
			};
		}

		/// <summary>One int that stands for the guid: the xor of its four ints.</summary>
		public static int ConvertGuidToInt(this Guid guid)
		{
			int[] ints = guid.GuidToInts();
			return ints[0] ^ ints[1] ^ ints[2] ^ ints[3];
		}

		/// <summary>The guid made from the first four ints.</summary>
		public static Guid IntsToGuid(this int[] ints)
		{
			return IntsToGuid(ints[0], ints[1], ints[2], ints[3]);
		}

		public static Guid IntsToGuid(int i1, int i2, int i3, int i4)
		{
			byte[] bytes = new byte[16];
			BitConverter.GetBytes(i1).CopyTo(bytes, 0);
			BitConverter.GetBytes(i2).CopyTo(bytes, 4);
			BitConverter.GetBytes(i3).CopyTo(bytes, 8);
			BitConverter.GetBytes(i4).CopyTo(bytes, 12);
			return new Guid(bytes);
		}

		public static int[] Vector3iToInts(Vector3i[] vectors)
		{
			int[] ints = new int[vectors.Length * 3];
			for (int i = 0; i < vectors.Length; i++)
			{
				ints[i * 3] = vectors[i].x;
				ints[i * 3 + 1] = vectors[i].y;
				ints[i * 3 + 2] = vectors[i].z;
			}
			return ints;
		}

		public static Vector3i[] IntsToVector3i(int[] ints)
		{
			Vector3i[] vectors = new Vector3i[ints.Length / 3];
			for (int i = 0; i < vectors.Length; i++)
			{
				vectors[i] = new Vector3i(ints[i * 3], ints[i * 3 + 1], ints[i * 3 + 2]);
			}
			return vectors;
		}

		/// <summary>Seconds as h:mm:ss (or m:ss under an hour).</summary>
		public static string FloatToTimeString(float seconds)
		{
			TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, seconds));
			return t.TotalHours >= 1 ? string.Format("{0}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds) : string.Format("{0}:{1:00}", t.Minutes, t.Seconds);
		}

		/// <summary>Seconds in the shortest form: 45s, 3m 05s, 2h 03m.</summary>
		public static string FloatToTimeStringMinimal(float seconds)
		{
			TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, seconds));
			if (t.TotalHours >= 1)
			{
				return string.Format("{0}h {1:00}m", (int)t.TotalHours, t.Minutes);
			}
			if (t.TotalMinutes >= 1)
			{
				return string.Format("{0}m {1:00}s", t.Minutes, t.Seconds);
			}
			return t.Seconds + "s";
		}
	}
}
