/*
 * A crank member that offsets the shaft line along its local up by its own height. It continues
 * the feeler search from the offset point, and if no crank member sits there, it offers whatever
 * block is there to the node. Its animation turns the incoming and outgoing shafts with the crank
 * angle and counter-rotates a middle gear.
 */
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Blocks.SteamEngines
{
	public class SteamCrankShaftAxisShift : SteamCrankRotatingComponent
	{
		protected ICarriedObjectReference _incomingShaft;

		protected ICarriedObjectReference _outgoingShaft;

		protected ICarriedObjectReference _middleGear;

		protected override int ConnectionType => 0;

		protected int _shiftingDistance = 1;
		protected float _middleGearRotationSpeedCoef = 1f;

		public override void ItemSet()
		{
			base.ItemSet();
			_middleGearRotationSpeedCoef = item.Code.Variables.GetFloat("MiddleGearRotationSpeedFactor", 1f);
			// The shift equals the block's total height; for example, extending 1 up and 1 down
			// gives 2.
			_shiftingDistance = item.SizeInfo.SizePos.y + item.SizeInfo.SizeNeg.y;
		}
		
		protected override void OptionalFeelerSpread(IStack<ICall<SteamCrankNode, SteamCrankFeeler, SteamCrankConnectedTypeInfo>> stack, SteamCrankFeeler feeler)
		{
			Vector3i pos = ForwardConnectionPoint(0, out _);
			IAllBasicsRestricted allBasicsRestricted = GetConstructableOrSubConstructable().AllBasicsRestricted;
			BlockComponent<SteamCrankNode, SteamCrankFeeler, SteamCrankConnectedTypeInfo> blockAliveAt = allBasicsRestricted.GetAliveTypeInItemGroupViaLocalPosition<BlockComponent<SteamCrankNode, SteamCrankFeeler, SteamCrankConnectedTypeInfo>>(
				pos, GetBlockType());
			// If a crank member is alive at the offset point, the feeler continues there.
			// Otherwise any block at that point is offered to the node, and the cell behind it
			// along forward is passed as the origin.
			if (blockAliveAt != null)
				stack.AddToStack(new InitialCall<SteamCrankNode, SteamCrankFeeler, SteamCrankConnectedTypeInfo>(this, blockAliveAt, feeler,
					Vector3i.forward, LocalForward, pos));
			else
			{
				Block block = allBasicsRestricted.ElementStorage.ReadAlive(pos);
				if (block != null) Node.TryToAttachExternalBlock(block, pos - LocalForward, LocalForward);
			}
		}

		public override Vector3i ForwardConnectionPoint(int i, out int count)
		{
			count = 1;
			// For example, a shift of 2 and a forward jump of 1 gives the position plus 2 up plus
			// 1 forward.
			return LocalPosition + LocalUp * _shiftingDistance +
			 LocalForward * item.SizeInfo.ForwardJumpToNextBlock;
		}

		public override void ComponentStart()
		{
			base.ComponentStart();
			_incomingShaft = CarryThisWithUs(0);
			_outgoingShaft = CarryThisWithUs(1);
			_middleGear = CarryThisWithUs(2, LevelOfDetail.High);
			// Moves the outgoing shaft model up to the shifted height, so it lines up with the new
			// connection point.
			_outgoingShaft.SetLocalPosition(new Vector3(0f, _shiftingDistance, 0f));
			RotationToExecute = RotateWithCrank;
		}

		protected void RotateWithCrank(float rotationAngle)
		{
			// Skips the animation until the block is linked and the carried objects exist.
			if (!LinkedUp || _incomingShaft == null) return;
			_outgoingShaft?.SetLocalRotation(Quaternion.Euler(0f, 0f, rotationAngle));
			_incomingShaft.SetLocalRotation(Quaternion.Euler(0f, 0f, rotationAngle));
			// The gear turns opposite to the shafts, scaled by its speed factor.
			_middleGear.SetLocalRotation(Quaternion.Euler(0f, 0f, -rotationAngle * _middleGearRotationSpeedCoef));
		}
	}
}
