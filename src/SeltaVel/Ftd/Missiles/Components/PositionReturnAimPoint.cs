/*
 * Supplies a target position equal to the missile node's AimPoint plus an error offset, ErrorSeed
 * × FinalError, taken from the remote guidance module. Valid requires both references and a living
 * node. CleanUp clears both references, so Valid is false afterwards.
 */
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Blocks.MissileComponents;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class PositionReturnAimPoint : PositionReturnAbstract
	{
		private MissileNode _node;
		private MissileRemoteGuidance _guidanceModule;


		public override Vector3 Position
		{
			get
			{
				return this._node.AimPoint + this._guidanceModule.ErrorSeed * this._guidanceModule.FinalError;
			}
		}


		public override bool Valid
		{
			get
			{
				return this._node != null && this._guidanceModule != null && this._node.IsAlive;
			}
		}


		public PositionReturnAimPoint(MissileNode node, MissileRemoteGuidance guidanceModule)
		{
			this._node = node;
			this._guidanceModule = guidanceModule;
		}


		public override void CleanUp()
		{
			this._node = null;
			this._guidanceModule = null;
		}
	}
}
