/*
 * Declares the contract between an AI and the platform it steers: the properties and getters
 * report state, and the void methods change it. Control requests are keyed by AiControlType.
 * MakeRequest takes a magnitude and SetRequest takes a value, both defaulting to 1, and GetRequest
 * reads one back. MakeRequestToCustomTag keys by a string tag instead.
 */
using System.Collections.Generic;
using SeltaVel.Ai.ConstructableSpecific;
using SeltaVel.Ai.FormationSpecific;
using SeltaVel.Ai.Targetting;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.Units;
using SeltaVel.Environments.Specifications;
using UnityEngine;

namespace SeltaVel.Ai.Interfaces
{
	/// <summary>
	/// What an AI needs of the platform it drives: how it is moving and oriented, its
	/// surroundings, its weapons, and the requests it can make of the platform's controls.
	/// </summary>
	public interface IPlatformInterface
	{
		/// <summary>
		/// Returns object, so a caller must cast to the platform type it expects.
		/// </summary>
		object GetWrappedPlatform();

		Speed Speed { get; }

		Angle Roll { get; }

		Angle Pitch { get; }

		Angle Yaw { get; }

		IWind GetWind();

		Vector3 Forward { get; }

		Quaternion SafeRotation { get; }

		bool IsPlayerOverridingControls();

		bool IsPlayerTeam { get; }

		ObservationState ObservationState { get; }

		Vector3 CentreOfMass { get; }

		UniversalFrame FrameForConvertingPathfindingCoords { get; }

		UniversalFrame Frame { get; }

		void MakeRequestToCustomTag(string tag, float f);

		void MakeRequest(AiControlType type, float magnitude = 1f);

		float GetRequest(AiControlType type);

		void SetRequest(AiControlType type, float f = 1f);

		/// <summary>
		/// Both results come back through out parameters, so the language guarantees that each is
		/// assigned when the call returns.
		/// </summary>
		void GetOrderPosAndRot(IUniversalTransformReturn order, MovementType type, out Vector3 pointToAimFor, out Quaternion rotationToAimFor);

		/// <summary>
		/// The point and the rotation are passed by ref, so an implementation changes the caller's
		/// own variables in place.
		/// </summary>
		void AdjustOrderPoint(MovementType orderType, ref Vector3 p, ref Quaternion r);

		/// <summary>
		/// Weapons and firepower are reported per side, so a caller can compare the left side
		/// against the right.
		/// </summary>
		int GetNumberOfWeaponsOnLeft();

		int GetNumberOfWeaponsOnRight();

		TeamRelationship GetTeamRelationship(ObjectId team);

		float GetLeftFirepower();

		float GetRightFirepower();

		IVelocities iVelocities { get; }

		float GetTerrainAltitude(Vector3 position);

		bool DeployAllBalloons();

		void SeverAllBalloons();

		bool HasBalloonsToDeploy();

		float GetWaterLevel(Vector3 position);

		CollisionWarning GetCollisionWarning();

		void BalanceThrusters(bool force);

		IOrderInterface Orders(MovementType type, float orderReachedDistance);

		IEnumerable<IProjectileWarning> GetKnownProjectileWarnings();

		TargetPositionInfo MainTargetPosition { get; }

		bool NeedsConstantInput { get; }

		bool AreExternalForcesActingOnUs { get; }

		float NavAvoidanceDimension { get; }

		OrderType OrderType { get; }

		void ResetThrusters();

		void AddDifferentialYaw();

		void RemoveHoverControl();

		void RemoveStrafeControl();

		void RemoveRollControl();

		void RemovePitchControl();
	}
}
