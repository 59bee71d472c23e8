// Stand-in for the framework's SunShafts camera image effect (shafts of light from the sun), written from its callers; the stand-in renderer draws nothing, so it only sits on the camera and is switched on and off.
using UnityEngine;

namespace SeltaVel.Core.ImageEffects
{
	public class SunShafts : MonoBehaviour
	{
	}
}
