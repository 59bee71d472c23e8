/*
 * Drives the build cursor attached to a construct and the helper markers around it. Awake looks up
 * named child transforms once and subscribes RunLateUpdate to the after-late-update event;
 * OnDestroy removes that subscription. Setup then gives it the construct that the handler reads on
 * every pass. Each pass places the centre-of-mass, drag and buoyancy markers, animates the
 * movement arrows and sizes the front sign. Callers also swap the cursor mesh, show rotation
 * rings, and build preview copies of a blueprint's blocks under the "prefab viewer" transform.
 */
using SeltaVel.Core;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using System;
using UnityEngine;
namespace SeltaVel.Ftd.Avatar.Build
{
	public class BuildMarker : MonoBehaviour
	{
		public AllConstruct C;

		private Transform forward;

		private Transform up;

		public Transform COM
		{
			get;
			private set;
		}

		public Transform Drag
		{
			get;
			private set;
		}

		public Transform COB
		{
			get;
			private set;
		}

		private Transform visual;

		private Transform selectedBlockVisual;

		private MeshFilter visualMeshFilter;

		private Transform directionArrows;

		private Transform prefabPlacementParent;

		private Transform sign;

		public Mesh originalMesh;

		public Mesh prefabCaptureMesh;

		public Mesh prefabPlaceMesh;

		/// <summary>
		/// Restarted by Setup; RunLateUpdate uses the seconds since then to hold the front sign at
		/// full size just after a construct is assigned.
		/// </summary>
		private RealTime _constructAssignedTime = new RealTime();

		public Transform W
		{
			get;
			private set;
		}

		public Transform D
		{
			get;
			private set;
		}

		public Transform E
		{
			get;
			private set;
		}

		/// <summary>
		/// Phase in degrees for the rotation markers, advanced one degree per
		/// RotateTheRotationMarkers call and wrapped back below 360.
		/// </summary>
		private float _angle = 0.05f;

		public Marker.MirrorStuff mirror
		{
			get;
			private set;
		}

		public void Awake()
		{
			this.up = base.transform.Find("up");
			this.up.gameObject.SetActive(false);
			this.forward = base.transform.Find("forward");
			this.COM = base.transform.Find("COM");
			this.Drag = base.transform.Find("drag");
			this.mirror = new Marker.MirrorStuff(this, base.transform.Find("build mirror"));
			this.visual = base.transform.Find("visual");
			this.visualMeshFilter = this.visual.GetComponent<MeshFilter>();
			this.selectedBlockVisual = base.transform.Find("selected block visual");
			this.COB = base.transform.Find("buoyancy");
			this.W = base.transform.Find("W");
			this.D = base.transform.Find("D");
			this.E = base.transform.Find("E");
			this.directionArrows = base.transform.Find("visual/dir arrows");
			this.prefabPlacementParent = base.transform.Find("prefab viewer");
			this.sign = base.transform.Find("sign");
			this.sign.GetComponent<TextMesh>().text = "FRONT";
			// OnDestroy removes this with a fresh delegate for the same method, which matches
			// because delegate equality compares target and method.
			GameEvents.AfterLateUpdate.RegWithEvent(new Action(this.RunLateUpdate), false);
		}

		public void Setup(AllConstruct C)
		{
			this.C = C;
			// Parenting to the construct's transform makes the marker move and rotate with it.
			base.transform.parent = this.C.GameObject.myTransform;
			base.name = "BUILD MARKER";
			this._constructAssignedTime.Now();
		}

		public void OnDestroy()
		{
			GameEvents.AfterLateUpdate.UnregWithEvent(new Action(this.RunLateUpdate));
		}

		public void SetScale(float newScale)
		{
			base.transform.localScale = Vector3.one * newScale;
			// The mirror gets the reciprocal scale per axis, so a marker scale of 2 passes 0.5.
			this.mirror.SetScale(Vector3.one / newScale);
		}

		public void RotateTheRotationMarkers()
		{
			this.W.gameObject.SetActive(true);
			this.D.gameObject.SetActive(true);
			this.E.gameObject.SetActive(true);
			// The returned vector is used as Euler degrees. Bah rescales it by the phase, and Meh
			// turns the result into a point on a radius-2 circle around the marker.
			Vector3 markerRotationChange = cBuild.GetSingleton().GetMarkerRotationChange(Vector3.zero, Vector3.forward);
			this.W.localPosition = this.Meh(this.Bah(markerRotationChange, this._angle));
			this.RotationLine(this.W, markerRotationChange);
			markerRotationChange = cBuild.GetSingleton().GetMarkerRotationChange(Vector3.zero, Vector3.right);
			this.D.localPosition = this.Meh(this.Bah(markerRotationChange, this._angle));
			this.RotationLine(this.D, markerRotationChange);
			markerRotationChange = cBuild.GetSingleton().GetMarkerRotationChange(Vector3.zero, Vector3.up);
			this.E.localPosition = this.Meh(this.Bah(markerRotationChange, this._angle));
			this.RotationLine(this.E, markerRotationChange);
			this._angle += 1f;
			if (this._angle > 360f)
			{
				this._angle -= 360f;
			}
		}

		public void DisableTheRotationMarkers()
		{
			this.W.gameObject.SetActive(false);
			this.D.gameObject.SetActive(false);
			this.E.gameObject.SetActive(false);
		}

		/// <summary>
		/// Draws 37 points at 0.5, 10.5 … 360.5 degrees, so the last point lands on the first and
		/// closes the ring. Each point has the marker's own localPosition subtracted from it.
		/// </summary>
		private void RotationLine(Transform W, Vector3 r)
		{
			LineRenderer lineRenderer = W.GetComponent<LineRenderer>();
			lineRenderer.positionCount = 37;
			for (int i = 0; i < 37; i++)
			{
				lineRenderer.SetPosition(i, this.Meh(this.Bah(r, (float)i * 10f + 0.5f)) - W.localPosition);
			}
		}

		/// <summary>
		/// Each non-zero component is treated as a 90-degree step and scaled to the given angle, so
		/// (0, -90, 0) at angle 30 becomes (0, -30, 0) before conversion.
		/// </summary>
		private Quaternion Bah(Vector3 r, float angle)
		{
			if (r.x != 0f)
			{
				r.x = r.x / 90f * angle;
			}
			if (r.y != 0f)
			{
				r.y = r.y / 90f * angle;
			}
			if (r.z != 0f)
			{
				r.z = r.z / 90f * angle;
			}
			return Quaternion.Euler(r);
		}

		/// <summary>
		/// If the rotation leaves forward unchanged, as a spin about the forward axis does, rotated
		/// up is used instead so the point still moves around a circle.
		/// </summary>
		private Vector3 Meh(Quaternion r)
		{
			float distance = 2f;
			Vector3 point = r * Vector3.forward * distance;
			if (point == Vector3.forward * distance)
			{
				point = r * Vector3.up * distance;
			}
			return point;
		}

		public void SetVisibilityOfMainMarkerAndVehicleDirectionArrows(bool b)
		{
			this.forward.gameObject.SetActive(b);
			this.visual.gameObject.SetActive(b);
		}

		public Material GetMaterial()
		{
			return this.visual.GetComponent<Renderer>().sharedMaterial;
		}

		public Transform GetVisual()
		{
			return this.visual;
		}

		private void RunLateUpdate()
		{
			// Unity's overloaded equality reports a destroyed object as null, so the handler stops
			// once the marker is gone.
			if (base.gameObject == null)
			{
				return;
			}
			if (this.C.Destroyed)
			{
				return;
			}
			this.mirror.Update(this.C);
			// A subconstruct shows its own mass centre, but its drag and buoyancy markers come
			// from the main construct it belongs to.
			if (this.C.GetConstructableType() == enumConstructableTypes.subconstructable)
			{
				this.COM.position = this.C.PartPhysics.MassInterface.GCOM;
				if (this.C.Main.GetConstructableType() == enumConstructableTypes.vehicle)
				{
					this.Drag.gameObject.SetActive(true);
					this.Drag.position = this.C.Main.PlatformPhysics.GetWorldDragApplicationPosition();
					// The drag marker points opposite to the construct's facing.
					this.Drag.forward = -this.C.Main.GameObject.myTransform.forward;
					Vector3 cob = (this.C.Main as Vehicle).GetCob();
					// A zero buoyancy centre is treated as none, so the buoyancy marker is hidden
					// rather than drawn at the world origin.
					if (cob != Vector3.zero)
					{
						this.COB.gameObject.SetActive(true);
						this.COB.position = cob;
						this.COB.forward = Vector3.up;
					}
					else
					{
						this.COB.gameObject.SetActive(false);
					}
				}
				else
				{
					this.Drag.gameObject.SetActive(false);
					this.COB.gameObject.SetActive(false);
				}
			}
			else
			{
				// Non-subconstructs show the main construct's total mass centre.
				this.COM.position = this.C.Main.PartPhysics.TotalMass.GCOM;
				if (this.C.GetConstructableType() == enumConstructableTypes.vehicle)
				{
					this.Drag.gameObject.SetActive(true);
					this.Drag.position = this.C.Main.PlatformPhysics.GetWorldDragApplicationPosition();
					this.Drag.forward = -this.C.GameObject.myTransform.forward;
					Vector3 cob = (this.C.Main as Vehicle).GetCob();
					if (cob != Vector3.zero)
					{
						this.COB.gameObject.SetActive(true);
						this.COB.position = cob;
						this.COB.forward = Vector3.up;
					}
					else
					{
						this.COB.gameObject.SetActive(false);
					}
				}
				else
				{
					this.Drag.gameObject.SetActive(false);
					this.COB.gameObject.SetActive(false);
				}
			}
			this.ControlDirectionArrows();
			// The prefab preview follows the cursor visual's rotation.
			this.prefabPlacementParent.localRotation = this.visual.localRotation;
			this.sign.eulerAngles = base.transform.parent.eulerAngles;
			// The sign sits at the bounding box's front-centre point and copies the parent's
			// rotation, so it keeps the construct's orientation.
			this.sign.position = this.C.AllBasics.GetBoundingBox().GlobalFrontCentreCentre(20);
			Vector3i size = this.C.AllBasics.GetSize();
			// Width term is x clamped to 3..20 divided by 25, giving 0.12..0.8. Height term is y
			// clamped to 3..10 divided by 15, giving 0.2..0.667.
			float widthTerm = Clamping.Clamp((float)size.x, 3, 20) / 5f / 5f;
			float heightTerm = Clamping.Clamp((float)size.y, 3, 10) / 1.5f / 5f / 2f;
			// The time weight is 1 up to 5 seconds after Setup and falls to 0 by 20 seconds. The
			// count factor drops from 1 at 100 to 0.2 at 250. Blending them keeps the sign full
			// size at first and shrinks it for large constructs later. Example: x 20, y 5, count
			// 250, 30 seconds gives max(0.8, 0.333) × 0.2 = 0.16.
			float timeWeight = Interp.TwoPointsClamped(5f, 20f, 1f, 0f, this._constructAssignedTime.Since);
			float countFactor = Interp.TwoPointsClamped(100f, 250f, 1f, 0.2f, (float)this.C.AllBasics.AliveAndDead.Count);
			countFactor = Mathf.Lerp(countFactor, 1f, timeWeight);
			this.sign.localScale = Vector3.one * Mathf.Max(widthTerm, heightTerm) * countFactor;
			if (!GuiDisplayBase.displayGUIs)
			{
				this.sign.gameObject.SetActive(false);
			}
			else
			{
				this.sign.gameObject.SetActive(true);
			}
		}

		private Quaternion moveRotation = Quaternion.identity;

		public void SetMovementDirection(Quaternion localRotation)
		{
			this.moveRotation = localRotation;
		}

		private float cycle = 0f;

		public void ControlDirectionArrows()
		{
			bool simpleBuildMode = ProfileManager.Instance.GetModule<MBuild_Ftd>().SimpleBuildMode;
			if (!simpleBuildMode)
			{
				// The cycle climbs from 0 to 1 in about half a second and then restarts. The
				// arrows slide from -0.5 to +0.5 along the movement direction, and their depth
				// scale min(cycle, 1 - cycle) peaks at 0.5 halfway.
				this.cycle += Time.deltaTime * 2f;
				if (this.cycle > 1f)
				{
					this.cycle = 0f;
				}
				this.directionArrows.rotation = this.C.GameObject.myTransform.rotation * this.moveRotation;
				this.directionArrows.position = base.transform.position + this.directionArrows.rotation * new Vector3(0f, 0f, -0.5f + this.cycle);
				float d = Mathf.Min(this.cycle, 1f - this.cycle);
				this.directionArrows.localScale = new Vector3(1f, 1f, d);
			}
			else
			{
				// Zero scale hides the arrows in simple build mode without deactivating the
				// object.
				this.directionArrows.localScale = new Vector3(0f, 0f, 0f);
			}
		}

		public void ChangeMesh(Mesh m)
		{
			this.visualMeshFilter.mesh = m;
			this.ClearPrefabVisuals();
		}

		public void ResetMesh()
		{
			this.visualMeshFilter.mesh = this.originalMesh;
			this.ClearPrefabVisuals();
		}

		/// <summary>
		/// Unlike the other mesh setters, this one keeps any existing prefab preview.
		/// </summary>
		public void SetPrefabPlaceMesh()
		{
			this.visualMeshFilter.mesh = this.prefabPlaceMesh;
		}

		public void SetPrefabCaptureMesh()
		{
			this.ClearPrefabVisuals();
			this.visualMeshFilter.mesh = this.prefabCaptureMesh;
		}

		public void ClearPrefabVisuals()
		{
			this.prefabPlacementParent.DestroyChildren();
		}

		public void PlacePrefabVisuals(Blueprint prefab)
		{
			this.ClearPrefabVisuals();
			this.CreatePrefabVisuals(prefab, Vector3.zero, Quaternion.identity);
		}

		/// <summary>
		/// Positions are in the preview parent's local space. BLP and BLR are indexed in step with
		/// BlockIds, and ids the container cannot resolve are skipped. A null prefab adds nothing.
		/// </summary>
		public void CreatePrefabVisuals(Blueprint prefab, Vector3 RelativePosition, Quaternion RelativeRotation)
		{
			if (prefab != null)
			{
				int blockCount = prefab.BlockIds.Length;
				ModificationComponentContainerItem Container = Configured.i.Get<ModificationComponentContainerItem>();
				for (int i = 0; i < blockCount; i++)
				{
					Vector3 normalPosition = RelativeRotation * prefab.BLP[i] + RelativePosition;
					bool found;
					ItemDefinition itemDefinition = Container.FindUsingTheRuntimeId(prefab.BlockIds[i], out found);
					if (found)
					{
						Quaternion localRotation = RelativeRotation * Quats.IndexToQuaternion(prefab.BLR[i]);
						GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(StaticInstantiables.prefabVisual.Get());
						gameObject.transform.parent = this.prefabPlacementParent;
						gameObject.transform.localRotation = localRotation;
						if (itemDefinition.HasMesh())
						{
							gameObject.GetComponent<MeshFilter>().mesh = itemDefinition.GetMesh();
						}
						else
						{
							// Items without a mesh become a box scaled to their dimensions and
							// shifted by their rotated local centre, so multi-cell blocks sit over
							// their cells.
							Vector3 localScale = itemDefinition.SizeInfo.Dimensions;
							normalPosition += localRotation * itemDefinition.SizeInfo.LocalCenter;
							gameObject.transform.localScale = localScale;
						}
						gameObject.transform.localPosition = normalPosition;
					}
				}
				foreach (Blueprint subConstruct in prefab.SCs)
				{
					// Sub-blueprints recurse with composed transforms. For example, a parent
					// rotation of 90 degrees about y maps a child offset of (1,0,0) to (0,0,-1)
					// before the parent position is added.
					this.CreatePrefabVisuals(subConstruct, RelativeRotation * subConstruct.LocalPosition + RelativePosition, RelativeRotation * subConstruct.LocalRotation);
				}
			}
		}

		public void SetBlockBeingBuiltOn(Block B)
		{
			// The highlight box is centred on the block's rotated local centre and scaled to its
			// dimensions; a null block hides it.
			if (B != null)
			{
				this.selectedBlockVisual.gameObject.SetActive(true);
				this.selectedBlockVisual.position = B.GameWorldPosition + B.GameWorldRotation * B.item.SizeInfo.LocalCenter;
				this.selectedBlockVisual.rotation = B.GameWorldRotation;
				this.selectedBlockVisual.localScale = B.item.SizeInfo.Dimensions;
				return;
			}
			this.selectedBlockVisual.gameObject.SetActive(false);
		}
	}
}
