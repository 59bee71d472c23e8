/*
 * Tracks which fleet, if any, blockades an object and at what distance, for subclasses that decide
 * when a new blockader is accepted. Set and SetIfLower are the only writers of the flag and
 * distance. Deleted fleets are dropped lazily whenever the property is read or written.
 */
namespace SeltaVel.Ftd.Fleets.Blockading
{
	public abstract class AbstractBlockadeInfo : IBlockadeInfo
	{
		#region Properties and Variabels

		private bool _blockadedFlag;
		private double _blockadeDistance;

		public IBlockadingFleet FleetBlockadedBy
		{
			get
			{
				if (_fleetBlockadedBy != null && _fleetBlockadedBy.Deleted)
				{
					_fleetBlockadedBy = null;
				}
				return _fleetBlockadedBy;
			}
			set
			{
				if (value != null && value.Deleted)
				{
					_fleetBlockadedBy = null;
				}
				else
				{
					_fleetBlockadedBy = value;
				}
			}
		}

		private IBlockadingFleet _fleetBlockadedBy = null;

		#endregion

		#region Implementation

		public abstract void SetBlockadingFleet(IBlockadingFleet fleet, double distance);
		

		protected bool Set(IBlockadingFleet fleet, double distance = 0)
		{
			if (fleet != null)
			{
				// True only when there was no live blockader before; swapping one fleet for
				// another returns false.
				bool newlyBlockaded = FleetBlockadedBy != fleet && FleetBlockadedBy == null;

				FleetBlockadedBy = fleet;
				_blockadeDistance = distance;
				_blockadedFlag = true;

				return newlyBlockaded;
			}
			FleetBlockadedBy = null;
			_blockadeDistance = -1;
			_blockadedFlag = false;
			return false;
		}

		public void RemoveBlockade()
		{
			Set(null);
		}

		protected bool SetIfLower(IBlockadingFleet fleet, double distance)
		{
			if (FleetBlockadedBy == null || distance < _blockadeDistance)
			{
				return Set(fleet, distance);
			}
			return false;
		}

		public bool IsBlockaded
		{
			// A deleted blockader makes this false even while the flag is still set.
			get => _blockadedFlag && FleetBlockadedBy != null;
		}
		#endregion
	}
}
