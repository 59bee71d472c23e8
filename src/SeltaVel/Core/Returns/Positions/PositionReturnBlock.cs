using System;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	/// <summary>
	/// The world position of a block, valid for as long as the block meets the requirement it was
	/// made with. An error seed scaled by an error function (chaff) shifts the position; a valid
	/// radius keeps the return valid while a live block of the same construct stands that close to
	/// where the block was.
	/// </summary>
	public class PositionReturnBlock : PositionReturnAbstract
	{
		private readonly Vector3 _errorSeed;
		private readonly Func<float> _errorFunction;
		private readonly float _validRadius;

		public Block Block { get; private set; }

		public PositionReturnBlockValidRequirement Requirement { get; private set; }

		public PositionReturnBlock(IBlockForReturns block) : this(block, PositionReturnBlockValidRequirement.Alive)
		{
		}

		public PositionReturnBlock(IBlockForReturns block, PositionReturnBlockValidRequirement requirement)
		{
			Block = block as Block;
			Requirement = requirement;
		}

		public PositionReturnBlock(IBlockForReturns block, PositionReturnBlockValidRequirement requirement, Vector3 errorSeed, Func<float> errorFunction) : this(block, requirement)
		{
			_errorSeed = errorSeed;
			_errorFunction = errorFunction;
		}

		public PositionReturnBlock(IBlockForReturns block, PositionReturnBlockValidRequirement requirement, float validRadius) : this(block, requirement)
		{
			_validRadius = validRadius;
		}

		public override Vector3 Position
		{
			get
			{
				if (Block == null)
				{
					return Vector3.zero;
				}
				Vector3 position = Block.GameWorldPosition;
				if (_errorFunction != null)
				{
					position += _errorSeed * _errorFunction();
				}
				return position;
			}
		}

		public override bool Valid
		{
			get
			{
				if (Block == null)
				{
					return false;
				}
				if (MeetsRequirement())
				{
					return true;
				}
				return _validRadius > 0f && LiveBlockNearby();
			}
		}

		private bool MeetsRequirement()
		{
			switch (Requirement)
			{
				case PositionReturnBlockValidRequirement.Any:
					return true;
				case PositionReturnBlockValidRequirement.Simple:
					return Block.IsAlive;
				case PositionReturnBlockValidRequirement.Existance:
				case PositionReturnBlockValidRequirement.ValidWhenAssembled:
				case PositionReturnBlockValidRequirement.CentreOnly:
					return Block.IsNotDeleted && ConstructExists();
				default:
					// Alive, and block_has_been_killed: valid until the block is killed.
					return Block.IsAlive && Block.IsNotDeleted && ConstructExists();
			}
		}

		private bool ConstructExists()
		{
			IAllConstructBlock construct = Block.GetConstructableOrSubConstructable();
			return construct != null && construct.Exists;
		}

		private bool LiveBlockNearby()
		{
			if (!ConstructExists())
			{
				return false;
			}
			IAllBasicsRestricted basics = Block.GetConstructableOrSubConstructable().AllBasicsRestricted;
			Vector3i centre = Block.LocalPosition;
			int r = Mathf.CeilToInt(_validRadius);
			for (int x = -r; x <= r; x++)
			{
				for (int y = -r; y <= r; y++)
				{
					for (int z = -r; z <= r; z++)
					{
						if (x * x + y * y + z * z <= _validRadius * _validRadius && basics.GetAliveBlockViaLocalPosition(centre.x + x, centre.y + y, centre.z + z) != null)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
