/*
 * Builds one combined mesh for a missile blueprint by laying its components end to end along local
 * z, from the back (index 0) to the front. A run of adjacent components of the same type is drawn
 * as one stretched instance. A dummy cone is added as a tail or nose when the ends lack a thruster
 * or nose part. All instances go to MeshCombiner, which writes them into the given chunk.
 */
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Components;
using System.Collections.Generic;
using UnityEngine;

public class MissileMeshBuilder
{
    private readonly MissileBlueprint _blueprint;
    private readonly SafeMeshChunk _mesh;

    public List<MissileComponent> Components
    {
        get { return _blueprint.Components; }
    }

    public MissileMeshBuilder(MissileBlueprint blueprint, SafeMeshChunk mesh)
    {
        _blueprint = blueprint;
        _mesh = mesh;

		R_Missiles.MissileDummyConeMesh.Get();
	}

    public void BuildMesh()
    {
        if (!_mesh.IsValid)
            return;

        // An empty blueprint empties the chunk instead of leaving an old mesh.
        if (Components.Count == 0)
        {
            _mesh.EmptyTheMesh();
            return;
        }

        List<CombinerInstance> combinerInstances = new List<CombinerInstance>();
        bool hasntGotNose = Components[Components.Count - 1].Category != enumMissileComponentCategory.Nose;
	    bool hasntGotTailCone = Components[0].Category != enumMissileComponentCategory.Thruster;

        Quaternion rotation = Quaternion.identity;
        // Drawing starts half the blueprint length behind the origin and advances forward as each
        // run is placed.
        Vector3 position = new Vector3(0, 0, -0.5f * _blueprint.Length);

        //Fudging small offset
        if (_blueprint.Size.Scale == 4f)
            position.z += 0.5f;

        float scale = _blueprint.Size.Scale;

        if (hasntGotTailCone)
        {
            CombinerInstance tailInstance = new CombinerInstance(R_Missiles.MissileDummyConeMesh.Get(), Matrix4x4.TRS(position, Quaternion.Euler(0, 180, 0), new Vector3(scale, scale, _blueprint.Size.Scale * 0.30f)));
            combinerInstances.Add(tailInstance);
        }

        int nTimesToDraw = 1;
        for (int i = 0; i < Components.Count; i++)
        {
            // A run ends at the last slot or when the next type differs, and autothrusters never
            // merge. For types A, A, B: at i=0 nTimesToDraw grows to 2, i=1 draws A two component
            // lengths long, and i=2 draws B one length long.
            if (i == Components.Count - 1 || Components[i].componentType != Components[i + 1].componentType || Components[i].componentType == enumMissileComponentType.Autothruster)
            {
                Vector3 length = _blueprint.Size.ComponentLength * nTimesToDraw * Vector3.forward;

	            float lengthMod = 1;
	            scale = _blueprint.Size.Scale;
				// These three types get a smaller radius and an extra 0.2 component lengths of z
				// stretch split over the run, so a run of 2 gets lengthMod 1.1.
				switch (Components[i].componentType)
				{
					case enumMissileComponentType.CongregateWarhead:
						lengthMod = 1 + 0.2f/nTimesToDraw;
						scale *= 0.95f;
						break;
					case enumMissileComponentType.NotConfigured:
						lengthMod = 1 + 0.2f/nTimesToDraw;
						scale *= 0.85f;
						break;
					case enumMissileComponentType.GuidedMunitionWarhead:
						lengthMod = 1 + 0.2f/nTimesToDraw;
						scale *= 0.9f;
						break;
				}

	            // The instance is centred at the run's midpoint. Position then moves past the run,
	            // and the run count resets.
	            CombinerInstance instance = new CombinerInstance(Components[i].Mesh, Matrix4x4.TRS(position + length * 0.5f, rotation, new Vector3(scale, scale, 2 * _blueprint.Size.ComponentLength * nTimesToDraw * lengthMod)));
                combinerInstances.Add(instance);
                position += length;
                nTimesToDraw = 1;
            }
            else
            {
                nTimesToDraw++;
            }
        }

        if (hasntGotNose)
        {
            // The nose cone's radius uses scale as left by the final run, so it follows any
            // reduction applied to that last part.
            CombinerInstance noseInstance = new CombinerInstance(R_Missiles.MissileDummyConeMesh.Get(), Matrix4x4.TRS(position, rotation, new Vector3(scale, scale, _blueprint.Size.Scale)));
            combinerInstances.Add(noseInstance);
        }

        MeshCombiner.Combine(_mesh, combinerInstances);
    }
}
