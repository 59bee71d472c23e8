// Replacement for the framework's Aux (assorted helpers: shared random numbers, thread checks, hierarchy searches), written from its callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class Aux
	{
		/// <summary>A thread-safe random number source.</summary>
		public class RandomSource
		{
			readonly System.Random _random;

			public RandomSource(int seed)
			{
				_random = new System.Random(seed);
			}

			public int Next()
			{
				lock (_random)
				{
					return _random.Next();
				}
			}

			public int Next(int max)
			{
				lock (_random)
				{
					return _random.Next(max);
				}
			}

			public int Next(int min, int max)
			{
				lock (_random)
				{
					return _random.Next(min, max);
				}
			}

			public double NextDouble()
			{
				lock (_random)
				{
					return _random.NextDouble();
				}
			}

			/// <summary>A double from min up to max.</summary>
			public double NextDouble(double min, double max)
			{
				return min + NextDouble() * (max - min);
			}

			/// <summary>A float from min up to max.</summary>
			public float NextFloat(float min, float max)
			{
				return min + (float)NextDouble() * (max - min);
			}
		}

		static readonly int MainThreadId = Thread.CurrentThread.ManagedThreadId;

		public static readonly RandomSource Rnd = new RandomSource(Environment.TickCount);

		public static readonly Vector3i[] SixDirections =
		{
			Vector3i.right, Vector3i.left, Vector3i.up, Vector3i.down, Vector3i.forward, Vector3i.back
		};

		/// <summary>True on the thread that first used this class (the main thread).</summary>
		public static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == MainThreadId;

		public static bool IsDebugBuild()
		{
			return Debug.isDebugBuild;
		}

		public static void CallGc()
		{
			GC.Collect();
		}

		public static float RandomRange(float min, float max)
		{
			return Rnd.NextFloat(min, max);
		}

		/// <summary>An index chosen at random, each with chance in proportion to its weight. -1 when no weight is above 0.</summary>
		public static int RandomFromWeights(IList<float> weights)
		{
			float total = 0f;
			foreach (float w in weights)
			{
				total += Mathf.Max(0f, w);
			}
			if (total <= 0f)
			{
				return -1;
			}
			float pick = Rnd.NextFloat(0f, total);
			for (int i = 0; i < weights.Count; i++)
			{
				pick -= Mathf.Max(0f, weights[i]);
				if (pick < 0f)
				{
					return i;
				}
			}
			return weights.Count - 1;
		}

		public static T GetRandomFromList<T>(this IList<T> list)
		{
			return list.Count == 0 ? default(T) : list[Rnd.Next(list.Count)];
		}

		/// <summary>A short random prefix for a fleet name, such as "K7".</summary>
		public static string GetFleetPrefix()
		{
			return ((char)('A' + Rnd.Next(26))).ToString() + Rnd.Next(1, 10);
		}

		/// <summary>The first transform of the given name in the hierarchy under a transform (itself included), or null.</summary>
		public static Transform SearchInHierarchy(Transform root, string name)
		{
			// A placeholder prefab (its parts not shipped) gives a blank part of that name.
			return SearchBelow(root, name) ?? (root != null && root.gameObject.EngineIsPlaceholder ? root.Find(name) : null);
		}

		static Transform SearchBelow(Transform root, string name)
		{
			if (root == null)
			{
				return null;
			}
			if (root.name == name)
			{
				return root;
			}
			for (int i = 0; i < root.childCount; i++)
			{
				Transform found = SearchBelow(root.GetChild(i), name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Does something to a transform and every transform under it.</summary>
		public static void DoInHierarchy(Transform root, Action<Transform> action)
		{
			action(root);
			for (int i = 0; i < root.childCount; i++)
			{
				DoInHierarchy(root.GetChild(i), action);
			}
		}

		public static GameObject CreateChildTransformIfItDoesntExist(this Transform parent, string name)
		{
			Transform existing = parent.Find(name);
			if (existing != null)
			{
				return existing.gameObject;
			}
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent, false);
			return child;
		}

		/// <summary>A new empty child of the transform, with the given name, at its origin.</summary>
		public static Transform CreateChildTransform(this Transform parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent, false);
			return child.transform;
		}

		/// <summary>Parents a transform to another, keeping where it stands and its heading in it, and sets it upright in it.</summary>
		public static void StandVerticalInsideTransform(Transform t, Transform parent)
		{
			t.SetParent(parent, true);
			t.localRotation = Quaternion.Euler(0f, t.localRotation.eulerAngles.y, 0f);
		}

		/// <summary>Empties a list and gives null, for "list = DestroyList(list)".</summary>
		public static List<T> DestroyList<T>(this List<T> list)
		{
			list?.Clear();
			return null;
		}

		/// <summary>Empties a queue and gives null, for "queue = DestroyConcurrentQueue(queue)".</summary>
		public static ConcurrentQueue<T> DestroyConcurrentQueue<T>(this ConcurrentQueue<T> queue)
		{
			queue?.Clear();
			return null;
		}

		public static ConcurrentBag<T> DestroyConcurrentBag<T>(ConcurrentBag<T> bag)
		{
			if (bag != null)
			{
				while (bag.TryTake(out T _))
				{
				}
			}
			return null;
		}

		/// <summary>A picture read from a JPEG or PNG file, or null when there is no such file.</summary>
		public static Texture2D LoadJpg(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				return null;
			}
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(path));
			return texture;
		}

		public static void CopyToClipboard(string text)
		{
			GUIUtility.systemCopyBuffer = text;
		}

		/// <summary>
		/// Turns a held analogue direction into single presses: an axis gives its sign only in the update it is first
		/// pushed past half way (it was not pushed in the last update), and 0 otherwise.
		/// </summary>
		public static Vector3 AnalogueToButton(Vector3 current, Vector3 last, Vector3 historic)
		{
			return new Vector3(Press(current.x, last.x), Press(current.y, last.y), Press(current.z, last.z));
		}

		static float Press(float now, float before)
		{
			if (Mathf.Abs(now) > 0.5f && Mathf.Abs(before) <= 0.5f)
			{
				return Mathf.Sign(now);
			}
			return 0f;
		}

		/// <summary>The next odd number at or above the value.</summary>
		public static int MakeOddIncrease(int value)
		{
			return value % 2 == 0 ? value + 1 : value;
		}

		public static string LimitLength(string text, int maxLength)
		{
			return text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength);
		}

		public static string EulerAnglesToString(Vector3 angles)
		{
			return string.Format("({0:0}, {1:0}, {2:0})", angles.x, angles.y, angles.z);
		}
	}
}
