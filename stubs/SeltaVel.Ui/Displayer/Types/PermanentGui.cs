// Replacement for the framework's PermanentGui, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>A GUI that lives on a game object for the whole scene.</summary>
	public abstract class PermanentGui : MonoBehaviour
	{
		public virtual void OnGuiFlowDown()
		{
		}
	}
}
