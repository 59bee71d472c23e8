// Replacement for the framework's CoroutineLaunch (runs coroutines and delayed calls for code that has no behaviour of its own), written from its callers.
using System;
using System.Collections;
using UnityEngine;

namespace SeltaVel.Core.Timing
{
	public class CoroutineLaunch : MonoBehaviour
	{
		static CoroutineLaunch _host;

		static CoroutineLaunch Host
		{
			get
			{
				if (_host == null)
				{
					_host = new GameObject("CoroutineLaunch").AddComponent<CoroutineLaunch>();
				}
				return _host;
			}
		}

		public static Coroutine StartThisCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(routine);
		}

		/// <summary>Calls the action after the given number of seconds.</summary>
		public static void Invoke(Action action, float delaySeconds)
		{
			Host.StartCoroutine(CallLater(action, delaySeconds));
		}

		static IEnumerator CallLater(Action action, float delaySeconds)
		{
			yield return new WaitForSeconds(delaySeconds);
			action();
		}
	}
}
