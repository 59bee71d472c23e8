// Replacement for the framework's MouseLook, written from its callers: it keeps its settings and
// turns nothing.
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace SeltaVel.Effects.Cameras
{
	/// <summary>
	/// Turns its transform with the mouse about the axes chosen, except for a moment after
	/// DisableForAFewFrames is set. It keeps the axes and the vertical rotation; nothing is turned
	/// here.
	/// </summary>
	public class MouseLook : MonoBehaviour
	{
		public enumRotationAxes axes;

		public float rotationY;

		public RealTime DisableForAFewFrames = new RealTime();
	}
}
