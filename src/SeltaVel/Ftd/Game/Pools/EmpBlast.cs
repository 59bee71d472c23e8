/*
 * Attaches a particle effect to a host transform, sizes it and its lightning child by a magnitude,
 * plays it after a delay and destroys the object two seconds after playing.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class EmpBlast : MonoBehaviour
	{
		private ParticleSystem PS;
		private ParticleSystem PSSub;

		public void Awake()
		{
			PS = GetComponent<ParticleSystem>();
			PSSub = this.transform.Find("lightning").GetComponent<ParticleSystem>();
		}

		public void ActivateHere(Transform hostTransform, Vector3 localPosition, float magnitude, float pause)
		{
			Transform transform = base.transform;
			transform.parent = hostTransform;
			transform.localPosition = localPosition;

			ParticleSystem.MainModule main = PS.main;
			ParticleSystem.MainModule subMain = PSSub.main;

			// Capped at 400, so size peaks at 8; magnitude 100 gives 2.
			main.startSize = Mathf.Min(magnitude, 400) / 50f;
			subMain.startSize = Mathf.Min(magnitude, 400) / 50f;

			Invoke("ActivateNow", pause);
		}

		public void ActivateNow()
		{
			PS.Play();
			Destroy(gameObject, 2f);
		}
	}
}
