// Stand-in for the framework's BleedBehavior camera image effect (the red bleed over the view when the player is hurt), written from its callers; the stand-in renderer draws nothing, so it only sits on the camera and is switched on and off.
using UnityEngine;

namespace SeltaVel.Core.ImageEffects
{
	public class BleedBehavior : MonoBehaviour
	{
	}
}
