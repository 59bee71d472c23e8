// Replacement for the framework's KeyPressEvents (the game-wide key press events, checked every frame), written from its callers.
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public static class KeyPressEvents
	{
		public static readonly KeyPressEvent _F2 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F2));
		public static readonly KeyPressEvent _F5 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F5));
		public static readonly KeyPressEvent _F10 = new KeyPressEvent(() => Input.GetKeyDown(KeyCode.F10));

		/// <summary>The game sets the conditions of these from its key map.</summary>
		public static readonly KeyPressEvent ScreenShot = new KeyPressEvent(null);
		public static readonly KeyPressEvent SlowDownTime = new KeyPressEvent(null);
		public static readonly KeyPressEvent SpeedUpTime = new KeyPressEvent(null);
		public static readonly KeyPressEvent Benchmarker = new KeyPressEvent(null);

		static readonly KeyPressEvent[] All = { _F2, _F5, _F10, ScreenShot, SlowDownTime, SpeedUpTime, Benchmarker };

		static KeyPressEvents()
		{
			GameEvents.UpdateEvent.RegWithEvent(CheckAll);
		}

		static void CheckAll(ITimeStep dt)
		{
			foreach (KeyPressEvent keyPressEvent in All)
			{
				keyPressEvent.Check();
			}
		}
	}
}
