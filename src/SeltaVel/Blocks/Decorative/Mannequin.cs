/*
 * Builds a posable figure from a block's sub-objects. Each of sixteen body parts gathers the
 * sub-objects whose object definition name contains its label, shows the chosen variation and
 * hides the rest. BlockStart creates the parts, links them into a skeleton rooted at the lower
 * torso, and hooks the offset and size settings to that root's transform. While the block is
 * available to its construct, the scheduler's per-step Update drives every part toward the angles
 * stored in MannequinData over the configured rotation time. Changing a part's variation index
 * swaps the visible object and moves that part's children under the new transform.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.Helpful;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeltaVel.Blocks.Decorative
{
	public class Mannequin : Block
	{
		public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Decor_Mannequin");
		
		/// <summary>
		/// Holds each part's variation index and angles plus the shared offset, size and rotation
		/// time; BlockStart hands these same Var instances to the parts, so edits to the data reach
		/// them through change actions.
		/// </summary>
		public MannequinData Data { get; set; } = new MannequinData(1u);
		
		/// <summary>
		/// Filled in the order of the names in BlockStart, so index 0 is the lower torso; Update
		/// walks this array each step.
		/// </summary>
		public BodyPart[] BodyParts;
		private Mannequin.BodyPart torsoLower;
		/// <summary>
		/// Local position of the lower torso captured at setup; offsets are always added to this
		/// base rather than to the current position, so repeated changes do not accumulate.
		/// </summary>
		private Vector3 initialPosition;
		
		public override void BlockStart()
		{
			// The four arrays below are parallel: entry i of each describes the same part, and the
			// parenting code further down reads parts back in this order, so a new part must go
			// into the same slot everywhere. Names are matched as substrings of definition names,
			// so a name found inside another would collect both sets of objects.
			string[] strArray = new string[16]
			{
				"torso lower",
				"torso upper",
				"neck",
				"head",
				"leg upper left",
				"leg upper right",
				"leg lower left",
				"leg lower right",
				"foot left",
				"foot right",
				"arm upper left",
				"arm upper right",
				"arm lower left",
				"arm lower right",
				"hand left",
				"hand right"
			};
			string[] displayNames = new string[16]
			{
				Mannequin._locFile.Get("Part_LowerTorso", "lower torso"),
				Mannequin._locFile.Get("Part_UpperTorso", "upper torso"),
				Mannequin._locFile.Get("Part_Neck", "neck"),
				Mannequin._locFile.Get("Part_Head", "head"),
				Mannequin._locFile.Get("Part_LeftUpperLeg", "left upper leg"),
				Mannequin._locFile.Get("Part_RightUpperLeg", "right upper leg"),
				Mannequin._locFile.Get("Part_LeftLowerLeg", "left lower leg"),
				Mannequin._locFile.Get("Part_RightLowerLeg", "right lower leg"),
				Mannequin._locFile.Get("Part_LeftFoot", "left foot"),
				Mannequin._locFile.Get("Part_RightFoot", "right foot"),
				Mannequin._locFile.Get("Part_LeftUpperArm", "left upper arm"),
				Mannequin._locFile.Get("Part_RightUpperArm", "right upper arm"),
				Mannequin._locFile.Get("Part_LeftLowerArm", "left lower arm"),
				Mannequin._locFile.Get("RightLowerArm_Part", "right lower arm"),
				Mannequin._locFile.Get("Part_LeftHand", "left hand"),
				Mannequin._locFile.Get("Part_RightHand", "right hand")
			};
			Var<int>[] varVariationIndexes = new Var<int>[16]
			{
				Data.TorsoLowerIndex,
				Data.TorsoUpperIndex,
				Data.NeckIndex,
				Data.HeadIndex,
				Data.LegUpperLeftIndex,
				Data.LegUpperRightIndex,
				Data.LegLowerLeftIndex,
				Data.LegLowerRightIndex,
				Data.FootLeftIndex,
				Data.FootRightIndex,
				this.Data.ArmUpperLeftIndex,
				this.Data.ArmUpperRightIndex,
				this.Data.ArmLowerLeftIndex,
				Data.ArmLowerRightIndex,
				this.Data.HandLeftIndex,
				Data.HandRightIndex
			};
			VarEulerAngles[] varEulerAngles = new VarEulerAngles[16]
			{
				Data.TorsoLowerAngles,
				Data.TorsoUpperAngles,
				Data.NeckAngles,
				Data.HeadAngles,
				Data.LegUpperLeftAngles,
				Data.LegUpperRightAngles,
				Data.LegLowerLeftAngles,
				Data.LegLowerRightAngles,
				Data.FootLeftAngles,
				Data.FootRightAngles,
				Data.ArmUpperLeftAngles,
				Data.ArmUpperRightAngles,
				Data.ArmLowerLeftAngles,
				Data.ArmLowerRightAngles,
				Data.HandLeftAngles,
				Data.HandRightAngles
			};
			// Every part is built before any is parented, because SetParent reads the parent's
			// Transform, which is set only once the parent's constructor has picked its variation.
			this.BodyParts = new BodyPart[strArray.Length];
			List<SubObjectReference> objectList = this.item.SubObjects.SubObjects;
			for (int index = 0; index < strArray.Length; ++index)
				this.BodyParts[index] = new BodyPart(objectList, this, strArray[index], varVariationIndexes[index], varEulerAngles[index], displayNames[index], Data.RotationTime);
			int partIndex = 0;
			this.torsoLower = this.BodyParts[partIndex++];
			BodyPart torsoUpper = this.BodyParts[partIndex++];
			BodyPart neck = this.BodyParts[partIndex++];
			BodyPart head = this.BodyParts[partIndex++];
			BodyPart legUpperLeft = this.BodyParts[partIndex++];
			BodyPart legUpperRight = this.BodyParts[partIndex++];
			BodyPart legLowerLeft = this.BodyParts[partIndex++];
			BodyPart legLowerRight = this.BodyParts[partIndex++];
			BodyPart footLeft = this.BodyParts[partIndex++];
			BodyPart footRight = this.BodyParts[partIndex++];
			BodyPart armUpperLeft = this.BodyParts[partIndex++];
			BodyPart armUpperRight = this.BodyParts[partIndex++];
			BodyPart armLowerLeft = this.BodyParts[partIndex++];
			BodyPart armLowerRight = this.BodyParts[partIndex++];
			BodyPart handLeft = this.BodyParts[partIndex++];
			BodyPart handRight = this.BodyParts[partIndex++];
			// Forms the skeleton: the lower torso stays the root with no parent, the upper torso
			// and legs hang from it, and the arms hang from the upper torso. Each child's objects
			// become children of the parent's visible transform, so rotating a parent carries its
			// whole subtree.
			torsoUpper.SetParent(this.torsoLower);
			neck.SetParent(torsoUpper);
			head.SetParent(neck);
			legUpperLeft.SetParent(this.torsoLower);
			legUpperRight.SetParent(this.torsoLower);
			legLowerLeft.SetParent(legUpperLeft);
			legLowerRight.SetParent(legUpperRight);
			footLeft.SetParent(legLowerLeft);
			footRight.SetParent(legLowerRight);
			armUpperLeft.SetParent(torsoUpper);
			armUpperRight.SetParent(torsoUpper);
			armLowerLeft.SetParent(armUpperLeft);
			armLowerRight.SetParent(armUpperRight);
			handLeft.SetParent(armLowerLeft);
			handRight.SetParent(armLowerRight);
			this.initialPosition = this.torsoLower.Transform.localPosition;
			// All three offset axes share one handler, which rebuilds the position from all three
			// current values.
			Data.XOffset.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(this.UpdatePosition), false, false);
			Data.YOffset.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(this.UpdatePosition), false, false);
			Data.ZOffset.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(this.UpdatePosition), false, false);
			Data.Size.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(this.UpdateScale), false, false);
		}

		/// <summary>
		/// Example: initial position (0, 1, 0) with offsets 0.5, 0 and -0.25 gives (0.5, 1, -0.25);
		/// the old and new values passed in are not used.
		/// </summary>
		private void UpdatePosition(float oldValue, float newValue, ChangeFunctionCallType changeFunctionCallType) => this.torsoLower.Transform.localPosition = this.initialPosition + new Vector3(this.Data.XOffset, this.Data.YOffset, this.Data.ZOffset);

		/// <summary>
		/// Scales only the root uniformly; every other part inherits the scale through the
		/// transform hierarchy.
		/// </summary>
		private void UpdateScale(float oldValue, float newValue, ChangeFunctionCallType changeFunctionCallType) => this.torsoLower.Transform.localScale = new Vector3(this.Data.Size, this.Data.Size, this.Data.Size);

		/// <summary>
		/// Update registration follows the block's membership of its construct: it is added when
		/// the block becomes available and removed when the block or the construct is lost.
		/// </summary>
		public override void StateChanged(IBlockStateChange TheChange)
		{
			base.StateChanged(TheChange);
			if (TheChange.IsAvailableToConstruct)
				this.GetConstructable().SchedulerRestricted.RegisterForUpdate(new Action<ITimeStep>(this.Update));
			else if (TheChange.IsLostToConstructOrConstructLost)
				this.GetConstructable().SchedulerRestricted.UnregisterForUpdate(new Action<ITimeStep>(this.Update));
		}

		/// <summary>
		/// Parts that have finished rotating return at once, so an idle step costs one flag check
		/// per part.
		/// </summary>
		private void Update(ITimeStep dt)
		{
			foreach (BodyPart bodyPart in this.BodyParts)
				bodyPart.Update();
		}

		public override void Secondary(Transform T) => new MannequinUi(this).ActivateGui();

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.Add(new ProTipSegment_TitleSubTitle(Mannequin._locFile.Get("SpecialName", "Mannequin"), Mannequin._locFile.Get("SpecialDescription", "Mannequin with configurable pose")), Position.Auto);
			tip.InfoOnly = false;
		}
		
		/// <summary>
		/// One articulated part: it owns every candidate object for its slot, tracks which one is
		/// visible and how far its rotation has moved from start to target, and keeps its children
		/// so they can follow when the visible object changes.
		/// </summary>
		public class BodyPart
		{
			private List<GameObject> gameObjects;
			/// <summary>
			/// Rotation interpolates from oldRotation at oldRotationSetTime to targetRotation at
			/// targetRotationTime, with both times on the game timer's cached clock.
			/// </summary>
			private Quaternion oldRotation;
			private float oldRotationSetTime;
			private Quaternion targetRotation;
			private float targetRotationTime;
			private Mannequin.BodyPart parent;
			private List<Mannequin.BodyPart> children;
			/// <summary>
			/// Set once the target time has passed; Update then leaves the transform alone until a
			/// new target or a new variation clears it.
			/// </summary>
			private bool finishedRotating;
			private Var<float> varRotationTime;

			public Transform Transform { get; private set; }

			public int VariationsCount => this.gameObjects.Count;

			public VarEulerAngles varEulerAngles { get; private set; }

			public Var<int> varVariationIndex { get; private set; }

			public string displayName { get; private set; }

			/// <summary>
			/// Scans the block's whole sub-object list and keeps, in sub-object order, each object
			/// whose definition name contains objectName, hiding its mesh; a position in that kept
			/// list is what the variation index selects.
			/// </summary>
			public BodyPart(
			  List<SubObjectReference> subObjectList,
			  Mannequin owner,
			  string objectName,
			  Var<int> varVariationIndex,
			  VarEulerAngles varEulerAngles,
			  string displayName,
			  Var<float> varRotationTime)
			{
				this.gameObjects = new List<GameObject>();
				this.children = new List<Mannequin.BodyPart>();
				for (int index = 0; index < subObjectList.Count; ++index)
				{
					SubObjectReference subObjectReference = subObjectList[index];
					bool found;
					ObjectDefinition objectDefinition = SeltaVel.Modding.Configured.i.Objects.Find(subObjectReference.ObjectReference.Reference, out found);
					if (found && objectDefinition.ComponentId.Name.Contains(objectName))
					{
						GameObject objectItself = owner.CarryThisWithUs(index).ObjectItself;
						objectItself.GetComponent<MeshRenderer>().enabled = false;
						this.gameObjects.Add(objectItself);
					}
				}
				// With no match only an error is logged, and Transform and the Var bindings stay
				// unset for this part.
				if (this.gameObjects.Count == 0)
				{
					AdvLogger.LogError("No subobjects found of type |" + objectName);
				}
				else
				{
					// An out-of-range stored index is reset to 0 on the shared Var, so the value
					// held in MannequinData changes too, not only the object shown.
					if (!(gameObjects.Count > (int)varVariationIndex))
					{
						AdvLogger.LogWarning("Not enough subobjects found of type |" + objectName);
						varVariationIndex.Us = 0;
					}
					this.Transform = gameObjects[(int) varVariationIndex].transform;
					this.gameObjects[(int) varVariationIndex].GetComponent<MeshRenderer>().enabled = true;
					// Start and target both equal the object's current local rotation and the part
					// counts as finished, so nothing moves until an angle or variation changes.
					this.targetRotation = this.oldRotation = this.Transform.localRotation;
					this.varRotationTime = varRotationTime;
					this.finishedRotating = true;
					this.displayName = displayName;
					this.varEulerAngles = varEulerAngles;
					this.varVariationIndex = varVariationIndex;
					// From here on, edits to this part's index or angles in MannequinData reach it
					// through these change actions.
					this.varVariationIndex.SetChangeAction(new Action<int, int, ChangeFunctionCallType>(this.SelectNewVariation), false, false);
					this.varEulerAngles.SetChangeAction(new Action<Vector3, Vector3, ChangeFunctionCallType>(this.SetNewTargetRotation), false, false);
				}
			}

			/// <summary>
			/// Same as the main constructor, then links to the given parent at once; BlockStart
			/// uses the other form and parents afterwards.
			/// </summary>
			public BodyPart(
			  List<SubObjectReference> subObjectList,
			  Mannequin owner,
			  string objectName,
			  Var<int> varVariationIndex,
			  VarEulerAngles varEulerAngles,
			  string displayName,
			  Var<float> varRotationTime,
			  Mannequin.BodyPart parent)
			  : this(subObjectList, owner, objectName, varVariationIndex, varEulerAngles, displayName, varRotationTime)
			{
				this.SetParent(parent);
			}

			/// <summary>
			/// Registers with the parent and moves every variation, hidden ones too, under the
			/// parent's visible transform, so swapping this part's own variation needs no
			/// reparenting.
			/// </summary>
			public void SetParent(Mannequin.BodyPart parent)
			{
				this.parent = parent;
				this.parent.AddChild(this);
				foreach (GameObject gameObject in this.gameObjects)
					gameObject.transform.parent = this.parent.Transform;
			}

			/// <summary>
			/// Called when the parent swaps variation; it moves all of this part's objects under
			/// the parent's new visible transform.
			/// </summary>
			public void UpdateParentTransforms()
			{
				foreach (GameObject gameObject in this.gameObjects)
					gameObject.transform.parent = this.parent.Transform;
			}

			public void AddChild(Mannequin.BodyPart child) => this.children.Add(child);

			/// <summary>
			/// Indices at or past the variation count are ignored. Clearing finishedRotating before
			/// calling Update copies the current interpolated pose onto the newly shown object, and
			/// the children then move under it.
			/// </summary>
			public void SelectNewVariation(int newIndex, int oldIndex, ChangeFunctionCallType changeFunctionCallType)
			{
				if (newIndex >= this.gameObjects.Count)
					return;
				this.gameObjects[oldIndex].GetComponent<MeshRenderer>().enabled = false;
				this.gameObjects[newIndex].GetComponent<MeshRenderer>().enabled = true;
				this.Transform = this.gameObjects[newIndex].transform;
				this.finishedRotating = false;
				this.Update();
				foreach (Mannequin.BodyPart child in this.children)
					child.UpdateParentTransforms();
			}

			/// <summary>
			/// Starts the new motion from wherever the part is now, so a change made mid-rotation
			/// continues smoothly instead of jumping. Example: a rotation time of 2 set at time 10
			/// gives a target time of 12.
			/// </summary>
			public void SetNewTargetRotation(Quaternion newTarget)
			{
				this.oldRotation = this.GetInterpolatedRotation();
				this.targetRotation = newTarget;
				this.oldRotationSetTime = GameTimer.Instance.TimeCache;
				this.targetRotationTime = this.oldRotationSetTime + this.varRotationTime.Us;
				this.finishedRotating = false;
			}

			/// <summary>
			/// Change-action form: it converts the new Euler angles to a quaternion, and the
			/// previous angles are not needed because the start pose comes from the interpolation.
			/// </summary>
			public void SetNewTargetRotation(
			  Vector3 newTarget,
			  Vector3 oldRotation,
			  ChangeFunctionCallType changeFunctionCallType)
			{
				this.SetNewTargetRotation(Quaternion.Euler(newTarget));
			}

			/// <summary>
			/// t = (now - start) / (end - start); with start 10, end 12 and now 11, t is 0.5.
			/// Unity's Slerp clamps t to [0, 1], so past the end it returns the target. A rotation
			/// time of zero or less yields the target directly. This method also sets
			/// finishedRotating once the end time is reached.
			/// </summary>
			private Quaternion GetInterpolatedRotation()
			{
				if ((double) GameTimer.Instance.TimeCache >= (double) this.targetRotationTime)
					this.finishedRotating = true;
				return (double) this.targetRotationTime - (double) this.oldRotationSetTime <= 0.0 ? this.targetRotation : Quaternion.Slerp(this.oldRotation, this.targetRotation, (float) (((double) GameTimer.Instance.TimeCache - (double) this.oldRotationSetTime) / ((double) this.targetRotationTime - (double) this.oldRotationSetTime)));
			}

			public void Update()
			{
				if (this.finishedRotating)
					return;
				this.Transform.localRotation = this.GetInterpolatedRotation();
			}
		}
	}
}
