// Stand-in for the engine's Coroutine, written from its callers: a routine that FrameLoop steps through its yields.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum WaitKind
		{
			NextFrame,
			Seconds,
			FixedUpdate,
			EndOfFrame,
			Other
		}

		private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Routine;
		internal string MethodName;
		internal bool Done;
		internal WaitKind Waiting;
		internal float ResumeTime;
		internal int ResumeFrame;
		internal Coroutine WaitingOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
			m_Stack.Push(routine);
		}

		internal bool ReadyFor(WaitKind phase)
		{
			if (Done)
			{
				return false;
			}
			switch (Waiting)
			{
				case WaitKind.NextFrame:
					return phase == WaitKind.NextFrame && Time.frameCount >= ResumeFrame;
				case WaitKind.Seconds:
					return phase == WaitKind.NextFrame && Time.time >= ResumeTime;
				case WaitKind.FixedUpdate:
					return phase == WaitKind.FixedUpdate;
				case WaitKind.EndOfFrame:
					return phase == WaitKind.EndOfFrame;
				default:
					return phase == WaitKind.NextFrame && (WaitingOn == null || WaitingOn.Done);
			}
		}

		// Runs the routine until its next yield and records what it waits for.
		internal void Advance()
		{
			while (m_Stack.Count > 0 && !Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					Done = true;
					return;
				}
				if (!moved)
				{
					m_Stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					m_Stack.Push((IEnumerator)yielded);
					continue;
				}
				WaitingOn = null;
				if (yielded is WaitForSeconds)
				{
					Waiting = WaitKind.Seconds;
					ResumeTime = Time.time + ((WaitForSeconds)yielded).m_Seconds;
				}
				else if (yielded is WaitForFixedUpdate)
				{
					Waiting = WaitKind.FixedUpdate;
				}
				else if (yielded is WaitForEndOfFrame)
				{
					Waiting = WaitKind.EndOfFrame;
				}
				else if (yielded is Coroutine)
				{
					Waiting = WaitKind.Other;
					WaitingOn = (Coroutine)yielded;
				}
				else
				{
					// Any other object, such as an AsyncOperation, only waits one frame here;
					// Unity waits until such an operation is done.
					Waiting = WaitKind.NextFrame;
					ResumeFrame = Time.frameCount + 1;
				}
				return;
			}
			Done = true;
		}
	}
}
