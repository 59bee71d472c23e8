/*
 * Represents one pooled piece of a destroyed block, shown as a copy of the block's mesh tinted in
 * its colour and parented to a Debris object. ActivateHere fills the piece from a Block and
 * latches it to the debris through OurDebris, whose callbacks add it to or remove it from the
 * debris's DamageObjects. Deactivate returns the piece to the pool's location and transform with
 * no mesh.
 */
using System.Collections.Generic;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Widgets;
using UnityEngine;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Modding.Types;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Core.Collections;

namespace SeltaVel.Ftd.Game.Pools
{
	public class Damage : MonoBehaviour, IPooled, IBasePooled
	{
		public IPool Pool
		{
			get;
			set;
		}

		public int IndexInPool
		{
			get;
			set;
		}

		public GenericLatch<Debris> OurDebris
		{
			get;
		}

		public ItemDefinition item { get; private set; }

		public Vector3i BlockLocalPosition { get; private set; }

		public Damage()
		{
			// The latch calls LatchToDebris and UnlatchFromDebris so the Debris side stays in step
			// with this piece.
			OurDebris = new GenericLatch<Debris>(LatchToDebris, UnlatchFromDebris);
		}

		public void Awake()
		{
			_meshRenderer = base.GetComponent<MeshRenderer>();
			_meshFilter = base.GetComponent<MeshFilter>();
			base.gameObject.SetActive(false);
			base.gameObject.SetLayer(Layers.Debris);
		}

		public float LifespanFactor(float maxDistance)
		{
			// The result lies in 0.5..1, and distance 0 gives 1. For example, distance 10,
			// modifier 1 and max 20 give 0.5 + 0.5 * 0.5 = 0.75. Once distance times modifier
			// reaches maxDistance, the result stays at 0.5.
			return 0.5f + 0.5f * Clamping.Clamp01(1f - DistanceFromCom * _lifeTimeRandomModifier / maxDistance);
		}

		public float DistanceFromCom
		{
			get;
			set;
		}

		public bool IsActive { get; private set; }

		public void ActivateHere(Vector3 pos, Quaternion rot, Block B, Debris debris)
		{
			if (IsActive)
			{
				// A reused active piece is unlatched from its old debris first, because Deactivate
				// alone does not unlatch.
				OurDebris.Unlatch();
				Deactivate();
			}
			base.gameObject.SetActive(true);
			BlockLocalPosition = B.LocalPosition;
			item = B.item;
			Volume = item.SizeInfo.BuoyancyVolume;
			base.transform.position = pos;
			base.transform.rotation = rot;
			if (B.ChunkStuff.Mesh?.HasMesh ?? false)
			{
				_meshFilter.mesh = B.ChunkStuff.Mesh.GetMesh();
				_meshRenderer.enabled = true;
				Configured.i.Materials.SetMaterialOrDisable(item.MaterialReference.Reference, _meshRenderer);
				int vertexCount = _meshFilter.mesh.vertexCount;
				Color32 color = B.GetColor(DontDisplayIf.Nothing);
				// The colour buffer is reused across activations: it is resized to the mesh's
				// vertex count, then every entry is set to the block colour.
				CollectionsHelpers.Resize(colorsArray, vertexCount, false, default(Color32));
				for (int i = 0; i < vertexCount; i++)
				{
					colorsArray[i] = color;
				}
				_meshFilter.mesh.SetColors(colorsArray);
			}
			IsActive = true;
			ActivationTime.Now();
			OurDebris.LatchToThis(debris);
			base.transform.parent = debris.transform;
			// Read after SetMaterialOrDisable, so it records the material actually applied.
			MaterialWereUsing = _meshRenderer.sharedMaterial;
		}

		public void Deactivate()
		{
			item = null;
			base.transform.position = Pool.PoolLocation;
			IsActive = false;
			base.transform.parent = Pool.PoolTransform;
			_meshRenderer.enabled = false;
			_meshFilter.mesh = null;
			base.gameObject.SetActive(false);
		}

		private void LatchToDebris(Debris them)
		{
			them.DamageObjects.LatchToThis(this);
		}

		private void UnlatchFromDebris(Debris them)
		{
			them.DamageObjects.Unlatch(this);
		}

		public GameTime ActivationTime = new GameTime();

		private readonly float _lifeTimeRandomModifier = Aux.Rnd.NextFloat(0.75f, 1.25f);

		private MeshRenderer _meshRenderer;

		private MeshFilter _meshFilter;

		public Material MaterialWereUsing;

		public float Volume = 1f;

		private List<Color32> colorsArray = new List<Color32>();
	}
}
