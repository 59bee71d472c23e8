/*
 * Base type for laser weapons that draw power from a laser node. ItemSet looks up the laser item
 * group's runtime id. While the block belongs to a construct, FindLaser runs twice a second and
 * checks the positions behind and below the block for a live laser component with a node. It keeps
 * the first one found, and CheckStatus flags an error while none is connected.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Core;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Ftd.Weapons;

public abstract class LaserWeaponBase : ConstructableWeapon
{
	public static ILocFile _locFile;

	public override bool IsAmmoRestriction { get; } = false;
	public override bool IsEnergyRestriction { get; } = true;

	/// <summary>
	/// Null whenever no component is stored or the stored component has no node.
	/// </summary>
	public LaserNode LaserPromisedTo => LaserComponentPromisedTo?.Node;
	public IHasLaser LaserComponentPromisedTo { get; private set; }

	/// <summary>
	/// Offsets in local space; the block's rotation turns them into neighbouring positions.
	/// </summary>
	public virtual Vector3i[] PositionsToConnect
	{
		get
		{
			return new[] { Vector3i.back, Vector3i.down };
		}
	}

	protected abstract float GetWidth();
	/// <summary>
	/// Stays at -1 until ItemSet finds the laser item group, and while it is -1 no search runs.
	/// </summary>
	private int _laserSetComponentId = -1;

	static LaserWeaponBase()
	{
		_locFile = Loc.GetFile("Laser_WeaponBase");
	}

	public override void ItemSet()
	{
		base.ItemSet();

		if(Configured.i != null)
		{
			bool found;
			// The lookup needs Configured.i; if that is null, the id stays at -1.
			var group = Configured.i.ItemGroups.Find(new System.Guid("5166eac9-7c5c-4f6e-a96f-4604d7efbf23"), out found);
			if (!found)
				SeltaVel.Core.Logger.AdvLogger.LogError("Could not find the laser component ID", SeltaVel.Core.Logger.LogOptions.Debug);
			else
				_laserSetComponentId = group.ComponentId.RuntimeId;
		}
	}
		
	public LaserDamageHelper _damageHelper
	{
		get;
		protected set;
	}

	/// <summary>
	/// Returns at once while the stored component still has a node, so a lost node triggers a new
	/// search. Only a LaserComponent or LaserMultipurpose that is alive and has a node qualifies,
	/// and the first match in PositionsToConnect order wins.
	/// </summary>
	public void ConnectToALaserSource()
	{
		//Only search for a laser connection if the weapon's item group members (items) are declared and there is not yet a suitable source
		if (_laserSetComponentId == -1 ||
		    LaserComponentPromisedTo?.Node != null)
			return;

		IAllConstructBlock constructBlock = GetConstructableOrSubConstructable();
		foreach (var vector3i in PositionsToConnect)
		{
			var block = constructBlock.AllBasicsRestricted.GetAliveBlockInItemGroupViaLocalPosition(LocalPosition + LocalRotation * vector3i, _laserSetComponentId);
			IHasLaser laserComponent;
			if ((block is LaserComponent || block is LaserMultipurpose) && 
				(laserComponent = block as IHasLaser) != null && 
				laserComponent.IsAlive && 
				laserComponent.Node != null)
			{
				LaserComponentPromisedTo = laserComponent;
				break;
			}
		}
		// The node is marked offensive once a source is held.
		if (LaserPromisedTo != null)
			LaserPromisedTo.IsOffensive = true;
	}

	private void FindLaser(ITimeStep obj)
	{
		ConnectToALaserSource();
	}

	/// <summary>
	/// Polls for a laser source at half-second intervals, so a source that is reconnected is found
	/// again.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.SchedulerRestricted.RegisterForHalfPerSecond(FindLaser);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.SchedulerRestricted.UnregisterForHalfPerSecond(FindLaser);
		}
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus (updater);

		if ( LaserPromisedTo == null )
			updater.FlagError(this, _locFile.Get("Error_ConnectToLaser", "Connect to a Multipurpose Laser via connectors or a laser transceiver", true));
	}
}
