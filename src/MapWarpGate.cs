/*
 * Holds a serializable warp gate position and type plus its scene object. The two-argument
 * constructor spawns the object at once; the empty one leaves WarpGate null until SpawnGameObject
 * is called.
 */
using Newtonsoft.Json;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation;
using System;

[Serializable]
public class MapWarpGate
{
	public MapWarpGate()
	{
	}

	public MapWarpGate(Vector3d universePosition, WarpGateType type)
	{
		Type = type;
		WorldPosition = universePosition;
		SpawnGameObject();
	}

	public Vector3d WorldPosition { get; set; }

	/// <summary>
	/// Recomputed from the main frame on every read.
	/// </summary>
	public UnityEngine.Vector3 GameWorldPosition => PlanetList.MainFrame.UniversalPositionToFramePosition(WorldPosition);

	public void SpawnGameObject()
	{
		WarpGate = R_Gameplay.WarpGate.InstantiateACopy();
		WarpGate.GlobalPosition.PositionUsingUniversalPosition(WorldPosition, UnityEngine.Quaternion.identity);
		WarpGate.MapWarpGate = this;
		WarpGate.ChangeType();
		TransformOrganiser.Instance.Organise(WarpGate.transform, "Warp Gates");
	}

	public WarpGateType Type { get; set; }
	
	/// <summary>
	/// The scene object is skipped by both serializers and must be respawned after loading.
	/// </summary>
	[NonSerialized]
	[JsonIgnore]
	public WarpGate WarpGate;
}
