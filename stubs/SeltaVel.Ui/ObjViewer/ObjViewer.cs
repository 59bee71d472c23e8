// Replacement for the framework's ObjViewer, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.ObjViewer
{
	/// <summary>Shows an object in a panel of the screen while a condition holds. The stand-in renders nothing; it keeps the object it shows.</summary>
	public class ObjViewer
	{
		private static ObjViewer _instance;

		private GameObject _displayed;

		public Rect Panel { get; private set; }

		public Func<bool> KeepDisplaying { get; private set; }

		public float DistanceFromCamera = 5f;

		public static ObjViewer GetSingleton()
		{
			return _instance ?? (_instance = new ObjViewer());
		}

		public bool IsEmpty
		{
			get { return GetDisplayedObject() == null; }
		}

		/// <summary>Starts showing a thing: a transform or game object is shown as it is; anything else (or nothing) gets a fresh empty object to fill.</summary>
		public void BeginDisplay(object toDisplay, Rect panel, Func<bool> keepDisplaying = null)
		{
			EndDisplay();
			Transform transform = toDisplay as Transform;
			GameObject gameObject = toDisplay as GameObject;
			if (transform != null)
			{
				_displayed = transform.gameObject;
			}
			else if (gameObject != null)
			{
				_displayed = gameObject;
			}
			else
			{
				_displayed = new GameObject(toDisplay == null ? "ObjViewer" : toDisplay.ToString());
			}
			Panel = panel;
			KeepDisplaying = keepDisplaying;
		}

		public void EndDisplay()
		{
			_displayed = null;
			KeepDisplaying = null;
		}

		public GameObject GetDisplayedObject()
		{
			if (KeepDisplaying != null && !KeepDisplaying())
			{
				EndDisplay();
			}
			return _displayed;
		}
	}
}
