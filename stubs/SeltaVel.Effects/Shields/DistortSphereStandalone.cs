// Replacement for the framework's DistortSphereStandalone, written from its callers: it shows
// nothing.
using UnityEngine;

namespace SeltaVel.Effects.Shields
{
	/// <summary>
	/// A sphere of distorted air, as seen when a warp drive leaves or arrives. Nothing is shown here.
	/// </summary>
	public class DistortSphereStandalone : MonoBehaviour
	{
	}
}
