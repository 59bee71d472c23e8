// Replacement for the framework's Benchmarker, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.Benchmarkers
{
	/// <summary>Counts frames between a start and a stop and gives the frame rate.</summary>
	public class Benchmarker
	{
		private static Benchmarker _instance;

		private float _startTime;

		private int _startFrame;

		public static Func<bool> fnCondition;

		public bool Running { get; private set; }

		public static Benchmarker GetSingleton()
		{
			return _instance ?? (_instance = new Benchmarker());
		}

		public void StartBenchmark()
		{
			Running = true;
			_startTime = Time.realtimeSinceStartup;
			_startFrame = Time.frameCount;
		}

		/// <summary>Stops and gives the frames a second since the start.</summary>
		public float StopBenchmark()
		{
			Running = false;
			float seconds = Time.realtimeSinceStartup - _startTime;
			int frames = Time.frameCount - _startFrame;
			return seconds > 0f ? frames / seconds : 0f;
		}
	}
}
