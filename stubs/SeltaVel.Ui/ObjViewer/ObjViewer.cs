// Replacement for the framework's ObjViewer, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.ObjViewer
{
	/// <summary>Shows an object in a panel of the screen while a condition holds. The stand-in renders nothing; it keeps what it shows.</summary>
	public class ObjViewer
	{
		private static ObjViewer _instance;

		private GameObject _displayed;

		public Rect Panel { get; private set; }

		public Func<bool> KeepDisplaying { get; private set; }

		public static ObjViewer GetSingleton()
		{
			return _instance ?? (_instance = new ObjViewer());
		}

		public void BeginDisplay(Transform toDisplay, Rect panel, Func<bool> keepDisplaying = null)
		{
			_displayed = toDisplay == null ? null : toDisplay.gameObject;
			Panel = panel;
			KeepDisplaying = keepDisplaying;
		}

		public void BeginDisplay(GameObject toDisplay, Rect panel, Func<bool> keepDisplaying = null)
		{
			_displayed = toDisplay;
			Panel = panel;
			KeepDisplaying = keepDisplaying;
		}

		public GameObject GetDisplayedObject()
		{
			if (KeepDisplaying != null && !KeepDisplaying())
			{
				_displayed = null;
			}
			return _displayed;
		}
	}
}
