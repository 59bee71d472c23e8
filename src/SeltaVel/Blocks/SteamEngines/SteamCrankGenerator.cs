/*
 * Converts crank kinetic energy into construct battery energy, reported in the tech info as one
 * battery unit per kinetic unit. It only accepts a gearbox-governed node of its own size whose
 * feeler lines up with its belt contact point, and it adds itself to that node's Generators list
 * while feelers flow. Each RunFixedUpdate pulls energy from the node, capped by the player limit,
 * the node's gearbox power and the battery headroom. Visually, the shared crank angle spins a
 * carried spinner and scrolls a belt texture, and a queued callback turns the belt toward the
 * feeding crank.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Blocks.SteamEngines
{
	public class SteamCrankGenerator : SteamCrankRotatingComponent
	{

		/// <summary>
		/// This hides the base class's static loc file, so the tech info text comes from this
		/// block's own file.
		/// </summary>
		new public static ILocFile _locFile = Loc.GetFile("Steam_Crank_Generator");
		
		
		private ICarriedObjectReference _carriedObjectSpinner;
		private ICarriedObjectReference _carriedObjectBelt;
		/// <summary>
		/// Unity's MeshRenderer.material returns a per-renderer copy, so belt scrolling stays local
		/// to this block; StateChanged destroys the copy on permanent removal.
		/// </summary>
		private Material _instancedBeltMaterial;

		/// <summary>
		/// Holds +1 when the feeding block faces the same way as this one and -1 otherwise; it is
		/// set in FeelerFlowDown.
		/// </summary>
		protected int RotationDirection;
		protected float RotationSpeedFactor;
		private PositionBeltCallback _callback;

		public SteamCrankGeneratorData Data { get; set; } = new SteamCrankGeneratorData(11U);

		protected override int ConnectionType => 2;

		public override SteamPartType PartType => SteamPartType.CrankGenerator;

		
		protected override float RpmLossFactor => 1f;

		/// <summary>
		/// The base FeelerFlowDown adds this to the node's constant friction, so each generator
		/// costs four times the gearbox constant loss.
		/// </summary>
		protected override float ConstantLossFactor => 4f * SteamConstants.GearboxConstantLoss;

		public float MaxEnergyCreated { get; set; }

		public float EnergyCreated { get; set; }

		public override void ItemSet()
		{
			base.ItemSet();
			RotationSpeedFactor = item.Code.Variables.GetFloat("RotationSpeedFactor", 1f);
		}

		public override void ComponentStart()
		{
			_carriedObjectSpinner = CarryThisWithUs(0);
			_carriedObjectBelt = CarryThisWithUs(1);
			_instancedBeltMaterial = _carriedObjectBelt.ObjectItself.GetComponent<MeshRenderer>().material;
			_callback = new PositionBeltCallback(this);
			RotationToExecute = RotateWithCrank;
			// Caps the player-set energy limit at the size's maximum gearbox power.
			Data.EnergyLimit.Max = Size.MaxGearboxPower;
		}

		protected void RotateWithCrank(float rotationAngle)
		{
			// The sign and the speed factor turn the shared crank angle into the spinner angle;
			// for example, angle 90 with direction -1 and factor 2 gives -180.
			rotationAngle *= RotationDirection * RotationSpeedFactor;
			_carriedObjectSpinner.SetLocalRotation(Quaternion.Euler(0f, 0f, rotationAngle));
			// The texture scrolls by angle/100, so -180 shifts both the main and the normal map by
			// -1.8, which keeps them aligned.
			_instancedBeltMaterial.SetTextureOffset("_MainTex", new Vector2(0f, rotationAngle / 100f));
			_instancedBeltMaterial.SetTextureOffset("_BumpMap", new Vector2(0f, rotationAngle / 100f));
		}

		protected override bool CheckAccessToFeeler(SteamCrankFeeler feeler)
		{
			if (feeler.Node.Size != Size) return false;
			if (feeler.Node.GovernorType != SteamPartType.Gearbox) return false;
			Vector3i vector3i = LocalPosition;
			// The belt contact point is the block's own cell for size S and one cell forward for
			// larger sizes.
			if (Size != SteamSize.S) vector3i += LocalForward;
			// Any coordinate along the feeler's travel axis is accepted, and only the two
			// cross-axis coordinates must match. For example, a feeler moving along x at (5,2,3)
			// matches a contact point of (0,2,3).
			if (feeler.ArrayDirection.x != 0)
				return feeler.ArrayPoint.y == vector3i.y && feeler.ArrayPoint.z == vector3i.z;
			if (feeler.ArrayDirection.y != 0)
				return feeler.ArrayPoint.x == vector3i.x && feeler.ArrayPoint.z == vector3i.z;
			if (feeler.ArrayDirection.z != 0)
				return feeler.ArrayPoint.x == vector3i.x && feeler.ArrayPoint.y == vector3i.y;
			// A feeler with zero direction must hit the contact point exactly.
			return feeler.ArrayPoint == vector3i;
		}

		public override void FeelerFlowDown(SteamCrankFeeler feeler)
		{
			base.FeelerFlowDown(feeler);
			// The node clears Generators in PriorToSendingOutFeelers, so after each relink the
			// list holds only the generators that joined in that pass.
			Node.Generators.Add(this);
			RotationDirection = ((feeler.propagatingBlock.LocalForward == LocalForward) ? 1 : -1);
			// The belt's up direction is the reverse of the feeler's incoming direction; it is
			// applied later through the callback rather than at this point.
			_callback.Enqueue(-feeler.LocalInDirection);
		}

		public override void SenderAssigned()
		{
			_carriedObjectBelt.SetActive(true);
		}

		public override void Unlatch()
		{
			_carriedObjectBelt.SetActive(false);
		}

		public void RunFixedUpdate(float deltaTime)
		{
			// Nothing is produced until the node has finished relinking, because IsReady is only
			// set at the end of AfterSendingOutFeelers.
			if (!LinkedUp || !Node.IsReady) return;
			MaxEnergyCreated = Mathf.Min(Node.MaxGearboxPower(), Data.EnergyLimit);
			if (MaxEnergyCreated < 0.01f)
			{
				EnergyCreated = 0f;
				return;
			}
			// The energy taken per step is capped by the battery headroom. For example, a cap of
			// 100 per second with a step of 0.02 allows 2, or less if the batteries have less
			// room.
			float energyWanted = Mathf.Min(MaxEnergyCreated * deltaTime, MainConstruct.GetForce().Energy.HeadRoom);
			if (energyWanted < 0.01f)
			{
				EnergyCreated = 0f;
				return;
			}
			// The node returns less than asked when its store runs low, and only the amount
			// returned is given to the batteries and recorded.
			float kinetic = Node.TakeKineticEnergy(energyWanted);
			MainConstruct.GetForce().Energy.Give(kinetic);
			// Converts the step's energy back into a per-second rate for display.
			EnergyCreated = kinetic / deltaTime;
			Stats?.GeneratorEnergyCreated.Add(kinetic);
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			if (change.IsPermanentlyRemovedOrConstructDestroyed) Object.Destroy(_instancedBeltMaterial);
		}

		public override BlockTechInfo GetTechInfo()
		{
			return base.GetTechInfo().AddSpec(_locFile.Get("TechInfo_Efficiency", "Battery energy per 1 kinetic energy", true), 1);
		}
		
		public override void Secondary(Transform T)
		{
			new SteamCrankGeneratorUi(this).ActivateGui(GuiActivateType.OnlyOnAuthority);
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			SteamSharedUiHelper.AppendCrankKineticConversion(tip);
		}

		/// <summary>
		/// This queued callback rotates the belt so its up axis points along the given direction
		/// while its forward axis stays fixed.
		/// </summary>
		public class PositionBeltCallback : CallbackWithObject<SteamCrankGenerator, Vector3i>
		{
			public PositionBeltCallback(SteamCrankGenerator obj) : base(obj)
			{
			}

			protected override void ApplyTo(SteamCrankGenerator obj, Vector3i toApply)
			{
				obj._carriedObjectBelt.SetLocalRotation(Quaternion.LookRotation(Vector3.forward, (Vector3)toApply));
			}
		}
	}
}
