/*
 * Tracks the players of a session and answers queries about where they are. RegisterPlayer and
 * UnregisterPlayer keep the shared Objects.Instance.Players list and the cached localPlayer and
 * primaryPlayer in step. Reset clears only the two cached players. Most queries walk the players
 * list and map each player's universal position to a board-section coordinate. On failure they
 * give a sentinel: a BoardCoord with Error set, (-1,-1), Vector3.zero, null or +Infinity.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.PlayerProfiles;
using UnityEngine;

public static class StaticPlayers
{
	public static PlayerSetupBase localPlayer = null;

	public static PlayerSetupBase primaryPlayer = null;

	public static Camera cam;

	/// <summary>
	/// Camera.main is looked up only when the cache is empty. Unity's == also treats a destroyed
	/// camera as null, so one is found again after a scene change.
	/// </summary>
	public static Camera GetLocalCamera()
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		return cam;
	}

	/// <summary>
	/// Reads the cache without filling it, so this gives Vector3.zero until GetLocalCamera has been
	/// called once.
	/// </summary>
	public static Vector3 GetLocalCamera_Position()
	{
		if (cam != null)
		{
			return cam.transform.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Unlike the other board-section getters, this one signals "no player" with east and north set
	/// to -1 rather than with Error.
	/// </summary>
	public static BoardCoord GetPrimaryPlayerBoardSection()
	{
		if (primaryPlayer != null)
		{
			return StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(primaryPlayer.GlobalPosition.GetCoord().UniversalPosition);
		}
		return new BoardCoord
		{
			BoardEast = -1,
			BoardNorth = -1
		};
	}

	/// <summary>
	/// Measures against each player's unrounded board position, compares squared lengths, and takes
	/// one square root at the end. For example, (2,3) against a player at (5,7) gives 25, so the
	/// result is 5. With no players the result is +Infinity.
	/// </summary>
	public static float GetBoardLengthsFromClosestCamera(Vector2 mapCoords)
	{
		float sqrDistance = 0f;
		float closestSqrDistance = float.PositiveInfinity;
		foreach (PlayerSetupBase player in Objects.Instance.Players.Objects)
		{
			sqrDistance = (mapCoords - StaticCoordTransforms.UniversalPositionToMapBoardSectionCoordUnrounded(player.GlobalPosition.GetCoord().UniversalPosition)).sqrMagnitude;
			if (sqrDistance < closestSqrDistance)
			{
				closestSqrDistance = sqrDistance;
			}
		}
		return Mathf.Sqrt(closestSqrDistance);
	}

	/// <summary>
	/// Compares rounded section coordinates, so any player anywhere inside the section counts.
	/// </summary>
	public static bool IsThereAPlayerInThisBoardSection(BoardCoord mapCoords)
	{
		foreach (PlayerSetupBase player in Objects.Instance.Players.Objects)
		{
			BoardCoord boardCoord = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(player.GlobalPosition.GetCoord().UniversalPosition);
			if (boardCoord == mapCoords)
			{
				return true;
			}
		}
		return false;
	}

	public static BoardCoord GetLocalPlayerBoardSection()
	{
		if (localPlayer != null)
		{
			return StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(localPlayer.GlobalPosition.GetCoord().UniversalPosition);
		}
		BoardCoord result = new BoardCoord();
		result.Error = true;
		return result;
	}

	/// <summary>
	/// Gives true on the first player whose section exists and is a resource zone. A null section
	/// is skipped.
	/// </summary>
	public static bool IsThereAPlayerInResourceZone()
	{
		foreach (PlayerSetupBase player in Objects.Instance.Players.Objects)
		{
			MapBoardSection boardSection = StaticWorld.GetBoardSection(StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(player.GlobalPosition.GetCoord().UniversalPosition));
			if (boardSection != null && boardSection.IsResourceZone)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gives the first match in list order, not the nearest one. If no player matches, it returns
	/// an Error coordinate.
	/// </summary>
	public static BoardCoord GetCoordinatesOfPlayerInResourceZone()
	{
		foreach (PlayerSetupBase player in Objects.Instance.Players.Objects)
		{
			BoardCoord boardCoord = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(player.GlobalPosition.GetCoord().UniversalPosition);
			if (boardCoord.BoardSection != null && boardCoord.BoardSection.IsResourceZone)
			{
				return boardCoord;
			}
		}
		BoardCoord result = new BoardCoord();
		result.Error = true;
		return result;
	}

	public static BoardCoord GetRandomPlayerBoardSection()
	{
		PlayerSetupBase randomPlayer = GetRandomPlayer();
		if (randomPlayer != null)
		{
			return StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(randomPlayer.GlobalPosition.GetCoord().UniversalPosition);
		}
		return new BoardCoord
		{
			Error = true
		};
	}

	public static PlayerSetupBase GetRandomPlayer()
	{
		if (Objects.Instance.Players.Count > 0)
		{
			// The integer overload of Random.Range excludes its upper bound, so the index lies
			// between 0 and Count-1.
			return Objects.Instance.Players.Objects[Random.Range(0, Objects.Instance.Players.Count)];
		}
		return null;
	}

	public static void Reset()
	{
		localPlayer = null;
		primaryPlayer = null;
	}

	/// <summary>
	/// Gives the first non-null player on the team. Vector3.zero means no player matched, but it
	/// can also be a real position.
	/// </summary>
	public static Vector3 GetFriendlyPlayerPosition(ObjectId team)
	{
		foreach (PlayerSetupBase player in Objects.Instance.Players.Objects.Where((PlayerSetupBase PS) => PS != null && PS.team == team))
		{
			return player.transform.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// One player may be both primary and local. A later registration replaces the cached player
	/// left by an earlier one.
	/// </summary>
	public static void RegisterPlayer(PlayerSetupBase P)
	{
		Objects.Instance.Players.Add(P);
		if (P.IsPrimary())
		{
			primaryPlayer = P;
		}
		if (P.IsLocal())
		{
			localPlayer = P;
		}
	}

	/// <summary>
	/// Clears a cached reference only when it points to this player, so removing someone else keeps
	/// the current local and primary players.
	/// </summary>
	public static void UnregisterPlayer(PlayerSetupBase P)
	{
		Objects.Instance.Players.Remove(P);
		if (primaryPlayer == P)
		{
			primaryPlayer = null;
		}
		if (localPlayer == P)
		{
			localPlayer = null;
		}
	}

	/// <summary>
	/// Null entries are skipped. If the list is empty, or every entry is null, the result stays
	/// +Infinity.
	/// </summary>
	public static float GetMinimumDistanceFromAllPlayers(Vector3 gp)
	{
		float minimumDistance = float.PositiveInfinity;
		foreach (PlayerSetupBase player in Objects.Instance.Players.Objects)
		{
			if (player != null)
			{
				minimumDistance = Mathf.Min(minimumDistance, Vector3.Distance(player.transform.position, gp));
			}
		}
		return minimumDistance;
	}

	public static Transform GetLocalPlayer_Transform()
	{
		if (localPlayer != null)
		{
			return localPlayer.transform;
		}
		return null;
	}

	/// <summary>
	/// While unit testing, a fixed point 1000 units below the origin is used instead of the
	/// transform. Unity's bool conversion of a transform is also false once it has been destroyed.
	/// </summary>
	public static Vector3 GetLocalPlayer_Position()
	{
		if (!Constants.Get.IsUnitTesting)
		{
			Transform transform = GetLocalPlayer_Transform();
			if ((bool)transform)
			{
				return transform.position;
			}
			return Vector3.zero;
		}
		return new Vector3(0f, -1000f, 0f);
	}

	public static IGlobalPosition GetLocalPlayer_GlobalPositionObject()
	{
		if (localPlayer != null)
		{
			return localPlayer.GlobalPosition;
		}
		return null;
	}

	public static Quaternion GetLocalPlayer_Rotation()
	{
		Transform transform = GetLocalPlayer_Transform();
		if ((bool)transform)
		{
			return transform.rotation;
		}
		return Quaternion.identity;
	}

	/// <summary>
	/// Builds an unnetworked avatar at the origin on the local team. It is not registered here, so
	/// the caller must call RegisterPlayer.
	/// </summary>
	public static PlayerSetupBase SpawnPlayer()
	{
		PlayerSetupBase playerModel = R_Avatars.GetPlayerModel(ProfileManager.Instance.GetModule<MGameplay_Ftd>().AvatarModel, Vector3.zero, Quaternion.identity, AvatarUsage.Mine);
		playerModel.Setup(Network.player, enumPlayerType.unnetworked, GAME_STATE.MyTeam);
		return playerModel;
	}

	/// <summary>
	/// A chair has priority. When the closest chair is within distance but not on the player's
	/// team, the method returns without trying a force. Only when no chair is close enough does it
	/// look for the nearest out-of-play force of the local team.
	/// </summary>
	public static void PlacePlayerInNearbyChair(float distance)
	{
		IGlobalPosition localPlayer_GlobalPositionObject = GetLocalPlayer_GlobalPositionObject();
		if (localPlayer_GlobalPositionObject == null)
		{
			return;
		}
		Vector3d universalPosition = localPlayer_GlobalPositionObject.GetCoord().UniversalPosition;
		Vector3 position = localPlayer_GlobalPositionObject.Position;
		Chair closest = Objects.Instance.Chairs.GetClosest(position);
		if (closest != null && (closest.GameWorldPosition - position).magnitude < distance)
		{
			if (closest.OnPlayerTeam)
			{
				closest.Secondary(GetLocalPlayer_Transform());
			}
			return;
		}
		Force closestForceToThisUniversePoint = ForceManager.Instance.GetClosestForceToThisUniversePoint(universalPosition, (Force ff) => ff.FactionId == GAME_STATE.MyTeam && ff.State == enumForceState.OutOfPlay);
		// Both range tests use strict less-than, so a target exactly at the given distance is not
		// used.
		if (closestForceToThisUniversePoint != null && (closestForceToThisUniversePoint.GetAvatarHoldLocation() - position).magnitude < distance)
		{
			I_All_cInterface @interface = ClientInterface.GetInterface();
			@interface.Get_I_world_cMovement().EnterForce(closestForceToThisUniversePoint);
		}
	}
}
