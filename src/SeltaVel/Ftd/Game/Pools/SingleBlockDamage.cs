/*
 * A pooled rigid body that shows a single block item as loose debris. It floats near the water
 * line, gains drag with speed and removes itself after its lifespan. The pool calls ActivateHere
 * with an item, which sets the mesh, material and mass. FixedUpdate then drives buoyancy and drag
 * each physics tick and calls Deactivate, which parks the object back under the pool.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Explosions;
using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class SingleBlockDamage : ThreadedGameObject, IPooled, IBasePooled
	{
		/// <summary>
		/// Chosen once in Awake, between 10 and 15 seconds, so each pooled object keeps the same
		/// lifespan across reuses.
		/// </summary>
		private float _randomLifespan = 10f;

		private GameTime _activationTime = new GameTime();

		/// <summary>
		/// A mesh owned by this object; it is destroyed when replaced or on Deactivate.
		/// </summary>
		private Mesh _customMesh = null;

		public IPool Pool { get; set; }

		public int IndexInPool { get; set; }

		public ExplosionRegulatorWithRigidbody ExplosionRegulator;

		private MeshRenderer MR;

		private MeshFilter MF;

		private ItemDefinition item;

		private Material MaterialWereUsing;

		public bool IsActive { get; private set; }

		public override void Awake()
		{
			base.Awake();
			SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, base.transform));
			MR = GetComponent<MeshRenderer>();
			MF = GetComponent<MeshFilter>();
			base.Rigidbody = GetComponent<Rigidbody>();
			ExplosionRegulator = new ExplosionRegulatorWithRigidbody(base.Rigidbody);
			// Starts hidden until the pool activates it.
			base.gameObject.SetActive(value: false);
			_randomLifespan = Aux.Rnd.NextFloat(10f, 15f);
		}

		public void ActivateHere(Vector3 p, Quaternion r, int itemNumber)
		{
			bool made;
			// Resolves the runtime item id to an item definition, then activates with it.
			ItemDefinition i = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(itemNumber, out made);
			ActivateHere(p, r, i);
		}

		public void ActivateHere(Vector3 pos, Quaternion rot, ItemDefinition I)
		{
			// Reusing a live object resets it through Deactivate first.
			if (IsActive)
			{
				Deactivate();
			}
			base.gameObject.SetActive(value: true);
			item = I;
			base.transform.position = pos;
			base.transform.rotation = rot;
			_activationTime.Now();
			bool made;
			MeshDefinition meshDefinition = Configured.i.Meshes.FindUsingTheRuntimeId(I.MeshReference.Reference.RuntimeId, out made);
			// Mesh and material are set only when the item's mesh definition is found.
			if (made)
			{
				MF.mesh = meshDefinition.SafeMesh.GetMesh();
				MR.enabled = true;
				Configured.i.Materials.SetMaterialOrDisable(item.MaterialReference.Reference, MR);
				// FixedUpdate deactivates the object while this is null.
				MaterialWereUsing = MR.sharedMaterial;
			}
			IsActive = true;
			// Mass follows the item's weight, which also scales drag in FixedUpdate.
			base.Rigidbody.mass = item.Weight;
		}

		public void SetCustomMesh(Mesh theNewMesh, Material theNewMaterial)
		{
			// The previous custom mesh is destroyed so that replacing it does not leave an unused
			// mesh behind.
			if (_customMesh != null)
			{
				UnityEngine.Object.Destroy(_customMesh);
			}
			_customMesh = theNewMesh;
			MF.mesh = theNewMesh;
			if (theNewMaterial != null)
			{
				MaterialWereUsing = theNewMaterial;
				MR.material = theNewMaterial;
			}
		}

		/// <summary>
		/// Buffer reused by SetColor and resized to the vertex count on each call.
		/// </summary>
		private List<Color32> colorsArray = new List<Color32>();

		public void SetColor(Color color)
		{
			// Fills every vertex with the one colour.
			int vertexCount = MF.mesh.vertexCount;
			colorsArray.Resize(vertexCount);
			for (int i = 0; i < vertexCount; i++)
			{
				colorsArray[i] = color;
			}
			MF.mesh.SetColors(colorsArray);
		}

		public void FixedUpdate()
		{
			float depth = 0f;
			// Depth is 0.5 − y, so it is positive from half a unit above y = 0 downward. For
			// example, y = 0 gives 0.5, half buoyancy, and y = −2 gives 2.5, capped to 1 for full
			// buoyancy.
			depth = 0f - base.transform.position.y + 0.5f;
			if (depth >= 0f)
			{
				depth = Mathf.Min(depth, 1f);
				base.Rigidbody.AddForce(Vector3.up * depth * StaticPhysics.buoyancyUpForce);
			}
			float angularSpeed = base.Rigidbody.angularVelocity.magnitude;
			float speed = base.Rigidbody.velocity.magnitude;
			// Speed is capped at 50, so the speed-squared drag term tops out at weight ×
			// dragPerKilo × 2500.
			speed = Mathf.Min(speed, 50f);
			// A blend of 0.1 drag underwater and 0.02 in air, taken at the capped depth. Above
			// water depth is negative, so this becomes 0.02 − 0.12·|depth|.
			float baseDrag = depth * 0.1f + (1f - depth) * 0.02f;
			// The drag target is the larger of the depth blend and the weight-and-speed term;
			// fully submerged, the blend is 0.1.
			float target = Mathf.Max(baseDrag, item.Weight * StaticPhysics.dragPerKilo * Mathf.Pow(speed, 2f));
			// Moves 10% of the way to the target each tick, smoothing sudden changes.
			base.Rigidbody.drag = Mathf.Lerp(base.Rigidbody.drag, target, 0.1f);
			base.Rigidbody.angularDrag = Mathf.Lerp(base.Rigidbody.angularDrag, Mathf.Max(baseDrag * 2f, item.Weight * StaticPhysics.angularDragPerKilo * Mathf.Pow(angularSpeed, 2f)), 0.1f);
			// Expires after its lifespan, or at once if it has no material.
			if (_activationTime.Since > _randomLifespan || MaterialWereUsing == null)
			{
				Deactivate();
			}
		}

		/// <summary>
		/// Clears the item, returns the object to the pool's location and parent, hides it and
		/// drops any custom mesh.
		/// </summary>
		public void Deactivate()
		{
			item = null;
			base.transform.position = Pool.PoolLocation;
			IsActive = false;
			base.transform.parent = Pool.PoolTransform;
			MR.enabled = false;
			MF.mesh = null;
			base.gameObject.SetActive(value: false);
			if (_customMesh != null)
			{
				UnityEngine.Object.Destroy(_customMesh);
				_customMesh = null;
			}
		}
	}
}
