// Replacement for the framework's ObjViewer, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Timing;
using Object = UnityEngine.Object;

namespace SeltaVel.Ui.ObjViewer
{
	/// <summary>Shows an object in a panel of the screen until it is ended or the condition given holds (callers: "keeps
	/// showing until MenuActive becomes false"), looked at each frame; an ended display's object is removed. The stand-in
	/// renders nothing; it keeps the object it shows.</summary>
	public class ObjViewer
	{
		private static ObjViewer _instance;

		private GameObject _displayed;

		public Rect Panel { get; private set; }

		public Func<bool> StopDisplaying { get; private set; }

		public float DistanceFromCamera = 5f;

		private ObjViewer()
		{
			GameEvents.LateUpdate.RegWithEvent(() => GetDisplayedObject());
		}

		public static ObjViewer GetSingleton()
		{
			return _instance ?? (_instance = new ObjViewer());
		}

		public bool IsEmpty
		{
			get { return GetDisplayedObject() == null; }
		}

		/// <summary>Starts showing a thing: a transform or game object is shown as it is; anything else (or nothing) gets a fresh empty object to fill.</summary>
		public void BeginDisplay(object toDisplay, Rect panel, Func<bool> stopDisplaying = null)
		{
			Transform transform = toDisplay as Transform;
			GameObject gameObject = transform != null ? transform.gameObject : toDisplay as GameObject;
			if (gameObject == null || gameObject != _displayed)
			{
				EndDisplay();
			}
			_displayed = gameObject != null ? gameObject : new GameObject(toDisplay == null ? "ObjViewer" : toDisplay.ToString());
			Panel = panel;
			StopDisplaying = stopDisplaying;
		}

		public void EndDisplay()
		{
			if (_displayed != null)
			{
				Object.Destroy(_displayed);
			}
			_displayed = null;
			StopDisplaying = null;
		}

		public GameObject GetDisplayedObject()
		{
			if (StopDisplaying != null && StopDisplaying())
			{
				EndDisplay();
			}
			return _displayed;
		}
	}
}
