/*
 * Decides which blockading fleet to record, and invokes the callback with its name and faction
 * when a blockade begins. Player-team fleets always take over. Non-player fleets take an empty
 * slot or replace a non-player blockader only when nearer, and never displace a player-team
 * blockader. A null fleet clears the blockade.
 */
namespace SeltaVel.Ftd.Fleets.Blockading
{
	using System;
	using SeltaVel.Core.Id;

	public class BlockadeInfo : AbstractBlockadeInfo
	{
		#region Properties and Variabels

		private readonly Action<string, ObjectId> _onBlockade;
		#endregion

		#region Constructors and destructors

		public BlockadeInfo(Action<string, ObjectId> onBlockade)
		{
			_onBlockade = onBlockade;
		}
		#endregion

		#region Implementation

		public override void SetBlockadingFleet(IBlockadingFleet newBlockader, double blockadeDistance)
		{
			if (newBlockader != null)
			{
				if (newBlockader.IsAPlayerTeam)
				{
					if (Set(newBlockader, blockadeDistance))
					{
						_onBlockade?.Invoke(newBlockader.Name, newBlockader.FactionId);
					}
				}
				else
				{
					if (FleetBlockadedBy == null)
					{
						if (Set(newBlockader, blockadeDistance))
						{
							_onBlockade?.Invoke(newBlockader.Name, newBlockader.FactionId);
						}
					}
					else
					{
						if (!FleetBlockadedBy.IsAPlayerTeam)
						{
							if (SetIfLower(newBlockader, blockadeDistance))
							{
								_onBlockade?.Invoke(newBlockader.Name, newBlockader.FactionId);
							}
						}
					}
				}
			}
			else
			{
				RemoveBlockade();
			}
		}
		#endregion
	}
}
