/*
 * Per-order pathing state for a fleet. It exposes the fleet's movement locks and altitude limit,
 * owns a MapNodeManager of path nodes, and tracks the endpoints last pathed so callers can decide
 * when to re-path. PathingStarted records both endpoints. IsNewPathNeeded then reports true once
 * an endpoint drifts more than 30 units, and moves that stored endpoint forward.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Ftd.Pathfinding;
using Newtonsoft.Json;

public class AuxPacket : IAuxOrderPacket
{
	public AuxPacket(ILocks fleet)
	{
		this._myFleet = fleet;
	}

	public MapNodeManager NodeManager { get; } = new MapNodeManager();

	public bool GroundLocked
	{
		get
		{
			return this._myFleet.GroundLocked;
		}
	}

	public bool LandLocked
	{
		get
		{
			return this._myFleet.LandLocked;
		}
	}

	public bool WaterLocked
	{
		get
		{
			return this._myFleet.WaterLocked;
		}
	}

	public float MaximumAltitude
	{
		get
		{
			// Strategic-AI fleets that are not ground locked are capped at 300, whatever the
			// fleet's own limit is.
			if (this._myFleet.IsStratAiControlled && !this._myFleet.GroundLocked)
			{
				return 300f;
			}
			return this._myFleet.MaximumAltitude;
		}
	}

	public ObjectId Id { get; private set; }

	public bool IsNewPathNeeded(Vector3d universalPositionA, Vector3d universalPositionB)
	{
		// A is checked first. If A moved, B's stored position is left as it was even when B also
		// moved, so B's drift is only caught on a later call.
		if ((universalPositionA - this._lastPathedPositionA).magnitude > 30.0)
		{
			this._lastPathedPositionA = universalPositionA;
			this.NewPathNeededCounter++;
			return true;
		}
		if ((universalPositionB - this._lastPathedPositionB).magnitude > 30.0)
		{
			this._lastPathedPositionB = universalPositionB;
			this.NewPathNeededCounter++;
			return true;
		}
		return false;
	}

	public bool IsNewPathNeeded(Vector3d universalPositionB)
	{
		if ((universalPositionB - this._lastPathedPositionB).magnitude > 30.0)
		{
			this._lastPathedPositionB = universalPositionB;
			this.NewPathNeededCounter++;
			return true;
		}
		return false;
	}

	public void FinishedWith()
	{
		this.NodeManager.TheNodeYouJustCompleted = -1;
	}

	public void PathingStarted(Vector3d universalPositionA, Vector3d universalPositionB)
	{
		this._lastPathedPositionA = universalPositionA;
		this._lastPathedPositionB = universalPositionB;
	}

	[JsonIgnore]
	private readonly ILocks _myFleet;

	private Vector3d _lastPathedPositionA;

	private Vector3d _lastPathedPositionB;

	/// <summary>
	/// Incremented each time either overload reports a re-path, and never reset in this class.
	/// </summary>
	public int NewPathNeededCounter = 0;
}
