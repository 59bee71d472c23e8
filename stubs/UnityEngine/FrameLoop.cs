// Part of the engine stand-in with no engine counterpart: the frame loop that the program's start drives a
// frame at a time. Each Step loads the scene asked for, advances Time and runs Start, FixedUpdate and the rigidbodies'
// step, the network's messages, Update, coroutines, Invoke, LateUpdate, OnGUI, the end-of-frame coroutines and the
// destroys that fell due, in that order.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class FrameLoop
	{
		private sealed class PendingInvoke
		{
			public MonoBehaviour Target;
			public string Method;
			public float Due;
			public float Repeat;
		}

		private sealed class PendingDestroy
		{
			public Object Target;
			public float Due;
		}

		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly HashSet<MonoBehaviour> s_Registered = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);
		private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		private static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		private static float s_FixedAccumulator;
		private static bool s_Unregistered;

		// True while a frame is being run; Destroy waits for the frame's end then.
		public static bool InFrame { get; private set; }

		// The frame length Step() uses when given none.
		public static float DefaultDeltaTime { get; set; } = 1f / 60f;

		public static void Step()
		{
			Step(DefaultDeltaTime);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Step(DefaultDeltaTime);
			}
		}

		public static void Step(float deltaTime)
		{
			if (InFrame)
			{
				return;
			}
			InFrame = true;
			Compact();
			try
			{
				SceneManagement.SceneManager.EngineLoadPending();
				float unscaled = Math.Max(0f, deltaTime);
				float scaled = Math.Min(unscaled * Time.timeScale, Time.maximumDeltaTime);
				Time.frameCount++;
				Time.unscaledDeltaTime = unscaled;
				Time.unscaledTime += unscaled;
				Time.deltaTime = scaled;
				Time.smoothDeltaTime = Time.smoothDeltaTime * 0.8f + scaled * 0.2f;

				RunStarts();

				s_FixedAccumulator += scaled;
				float fixedStep = Time.fixedDeltaTime;
				float frameStart = Time.time;
				while (s_FixedAccumulator >= fixedStep && fixedStep > 0f)
				{
					s_FixedAccumulator -= fixedStep;
					Time.fixedTime += fixedStep;
					Time.fixedUnscaledTime += Time.fixedUnscaledDeltaTime;
					Time.time = Time.fixedTime;
					Time.deltaTime = fixedStep;
					Time.inFixedTimeStep = true;
					foreach (MonoBehaviour mb in Live())
					{
						if (mb.EngineStarted && !mb.EngineIsDestroyed && mb.EngineMethods.FixedUpdate != null)
						{
							mb.EngineCall(mb.EngineMethods.FixedUpdate);
						}
					}
					Rigidbody.EngineSimulate(fixedStep);
					RunCoroutines(Coroutine.WaitKind.FixedUpdate);
					Time.inFixedTimeStep = false;
				}
				Time.time = frameStart + scaled;
				Time.timeSinceLevelLoad += scaled;
				Time.deltaTime = scaled;

				Network.EngineSendMessages();
				foreach (MonoBehaviour mb in Live())
				{
					if (mb.EngineStarted && !mb.EngineIsDestroyed && mb.EngineMethods.Update != null)
					{
						mb.EngineCall(mb.EngineMethods.Update);
					}
				}
				RunInvokes();
				RunCoroutines(Coroutine.WaitKind.NextFrame);
				foreach (MonoBehaviour mb in Live())
				{
					if (mb.EngineStarted && !mb.EngineIsDestroyed && mb.EngineMethods.LateUpdate != null)
					{
						mb.EngineCall(mb.EngineMethods.LateUpdate);
					}
				}
				Event.current = new Event(EventType.Repaint);
				foreach (MonoBehaviour mb in Live())
				{
					if (mb.EngineStarted && !mb.EngineIsDestroyed && mb.EngineMethods.OnGUI != null)
					{
						GUI.tooltip = "";
						mb.EngineCall(mb.EngineMethods.OnGUI);
					}
				}
				Event.current = null;
				RunCoroutines(Coroutine.WaitKind.EndOfFrame);
			}
			finally
			{
				InFrame = false;
			}
			RunDestroys(false);
		}

		// Tells every behaviour that the application quits (OnApplicationQuit).
		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.EngineAwoken && !mb.EngineIsDestroyed && mb.EngineMethods.OnApplicationQuit != null)
				{
					mb.EngineCall(mb.EngineMethods.OnApplicationQuit);
				}
			}
		}

		internal static void Register(MonoBehaviour mb)
		{
			if (!s_Registered.Contains(mb))
			{
				Compact();
				s_Registered.Add(mb);
				s_Behaviours.Add(mb);
			}
		}

		// Drops the behaviours unregistered since the last time from the list that the phases run through.
		private static void Compact()
		{
			if (s_Unregistered)
			{
				s_Behaviours.RemoveAll(mb => !s_Registered.Contains(mb));
				s_Unregistered = false;
			}
		}

		internal static void Unregister(MonoBehaviour mb)
		{
			if (s_Registered.Remove(mb))
			{
				s_Unregistered = true;
			}
			s_Invokes.RemoveAll(i => i.Target == mb);
		}

		// The behaviours that run this phase: awake, enabled and active.
		private static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (s_Registered.Contains(mb) && !mb.EngineIsDestroyed && mb.EngineAwoken && mb.EngineEnabled && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy)
				{
					result.Add(mb);
				}
			}
			return result;
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in Live())
			{
				if (!mb.EngineStarted)
				{
					mb.EngineStarted = true;
					object result = mb.EngineCall(mb.EngineMethods.Start);
					if (result is System.Collections.IEnumerator)
					{
						mb.StartCoroutine((System.Collections.IEnumerator)result);
					}
				}
			}
		}

		private static void RunCoroutines(Coroutine.WaitKind phase)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				// Coroutines of an inactive object are only skipped here and resume if it is
				// activated again; Unity stops them for good when the object is deactivated.
				if (mb.EngineIsDestroyed || !s_Registered.Contains(mb) || mb.EngineCoroutines.Count == 0 || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Coroutine c in mb.EngineCoroutines.ToArray())
				{
					if (c.ReadyFor(phase))
					{
						c.Advance();
					}
					if (c.Done)
					{
						mb.EngineCoroutines.Remove(c);
					}
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			PendingInvoke pending = new PendingInvoke();
			pending.Target = target;
			pending.Method = method;
			pending.Due = Time.time + Math.Max(0f, delay);
			pending.Repeat = repeat;
			s_Invokes.Add(pending);
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_Invokes.RemoveAll(i => i.Target == target && (method == null || i.Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_Invokes.Exists(i => i.Target == target && (method == null || i.Method == method));
		}

		private static void RunInvokes()
		{
			foreach (PendingInvoke pending in s_Invokes.ToArray())
			{
				if (Time.time < pending.Due || !s_Invokes.Contains(pending))
				{
					continue;
				}
				if (pending.Repeat > 0f)
				{
					pending.Due += pending.Repeat;
				}
				else
				{
					s_Invokes.Remove(pending);
				}
				if (pending.Target != null && pending.Target.isActiveAndEnabled)
				{
					pending.Target.EngineCallByName(pending.Method, null);
				}
			}
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			// With no delay, outside a frame the object goes at once, and inside one only after
			// the whole frame, end-of-frame coroutines included; Unity defers it to the end of the
			// current update loop, before rendering.
			if (delay <= 0f && !InFrame)
			{
				target.EngineDestroyNow();
				return;
			}
			PendingDestroy pending = new PendingDestroy();
			pending.Target = target;
			pending.Due = Time.time + Math.Max(0f, delay);
			s_Destroys.Add(pending);
		}

		internal static void RunDestroys(bool all)
		{
			foreach (PendingDestroy pending in s_Destroys.ToArray())
			{
				if (all || Time.time >= pending.Due)
				{
					s_Destroys.Remove(pending);
					if (!pending.Target.EngineIsDestroyed)
					{
						pending.Target.EngineDestroyNow();
					}
				}
			}
		}
	}
}
