// Replacement for the framework's SingletonGui, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>A GUI of which there is one; it registers with its events once and can be torn down.</summary>
	public abstract class SingletonGui : GuiAbstractBase
	{
		public bool RegisteredWithEvents { get; private set; }

		protected virtual void RegisterWithEvents()
		{
			RegisteredWithEvents = true;
		}

		protected virtual void TearDown()
		{
			RegisteredWithEvents = false;
		}

		public virtual void OnStart()
		{
		}
	}
}
