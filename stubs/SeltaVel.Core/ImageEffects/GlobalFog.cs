// Stand-in for the framework's GlobalFog camera image effect (distance and height fog over the whole view), written from its callers; the stand-in renderer draws nothing, so it only sits on the camera and is switched on and off.
using UnityEngine;

namespace SeltaVel.Core.ImageEffects
{
	public class GlobalFog : MonoBehaviour
	{
	}
}
