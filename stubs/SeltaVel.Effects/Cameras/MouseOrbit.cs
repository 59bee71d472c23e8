// Replacement for the framework's MouseOrbit, written from its callers: it keeps its target and
// distance and moves no camera.
using UnityEngine;

namespace SeltaVel.Effects.Cameras
{
	/// <summary>
	/// A camera that orbits a target at a distance under the mouse. It keeps the target, distance
	/// and whether it ignores the UI options; no camera is moved here.
	/// </summary>
	public class MouseOrbit : MonoBehaviour
	{
		public float distance = 10f;

		public bool OperateRegardlessOfUiOptions { get; set; } = true;

		public object OrbitTarget { get; set; }
	}
}
