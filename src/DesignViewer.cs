/*
 * Shows a blueprint as a particle cloud with one particle per block, coloured from the blueprint's
 * palette. Sub-blueprints are walked recursively with their rotations and offsets combined, and
 * the cloud is scaled to fit.
 */
using UnityEngine;

using SeltaVel.Core.Help;

public class DesignViewer : MonoBehaviour
{
	ParticleSystem PS;

	private void Awake()
    {
		PS = gameObject.GetComponent<ParticleSystem>();
	}


    public void View(Blueprint BP)
    {
		int x = BP.CalculateTotalBlockCount();

		PS.Emit (x);
		// Create Array
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[x];
		int AddLength = PS.GetParticles (particles);
		Vector3 Delta = BP.MaxCords - BP.MinCords;
		// The largest extent is scaled to three units; for example, an extent of 30 gives a zoom
		// of 1/30*3 = 0.1.
		float Zoom = 1f / Vectors.Max(Delta) * 3;
		int i = 0;
		ViewRecursive (BP, particles, ref i, BP.COL, Zoom, new Vector3(0, -5,0), Quaternion.identity);
		PS.SetParticles (particles, AddLength);
	}

	private void ViewRecursive(Blueprint BP, ParticleSystem.Particle[] array, ref int index, Color[] Colors, float ZoomFactor, Vector3 RelativePosition, Quaternion RelativeRotation)
    {
		for (int i = 0; i < BP.BLP.Length; i++)
        {
			// Adding one to alpha means palette entries with zero alpha still show up.
			array[index].startColor = Colors[BP.BCI[i]] + new Color(0, 0, 0, 1);
			array[index++].position = (RelativeRotation * BP.BLP[i] + RelativePosition) * ZoomFactor;
		}
		foreach (Blueprint sb in BP.SCs)
			ViewRecursive(sb, array, ref index, Colors, ZoomFactor, RelativeRotation * sb.LocalPosition + RelativePosition, RelativeRotation * sb.LocalRotation);
	}
}
