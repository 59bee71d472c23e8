/*
 * Tracks the drone relationships of one force. As a mothership it holds a list of DronePositioning
 * ports, and as a drone it holds a latch to the port it is docked at. Latch callbacks keep both
 * sides in step: latching the mothership latch to a port latches that port's drone latch back to
 * this object, and unlatching releases it. Ports are registered and unregistered as they appear
 * and are reconnected to drones after loading. Each fixed update forgets deleted drones and, while
 * the mothership is out of play, moves drones to their ports.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Widgets;
using UnityEngine;
using SeltaVel.Blocks.SubvehicleSpawning;

public class ForceMothershipAndDrone
{
	public readonly Force OurForce;

	/// <summary>
	/// Counts only ports whose ForceId resolves to a force, so a port that holds an id whose force
	/// cannot be found is not counted.
	/// </summary>
	public int DroneCount
	{
		get
		{
			return this.DronePorts.Count(t => t.ForceId.Force != null);
		}
	}

	/// <summary>
	/// A force is a drone exactly while its mothership latch is latched. This is independent of
	/// IsMothership, so one force can be both.
	/// </summary>
	public bool IsDrone
	{
		get
		{
			return this.MothershipLatch.IsLatched;
		}
	}

	public bool IsMothership
	{
		get
		{
			return this.DroneCount > 0;
		}
	}

	public GenericLatch<DronePositioning> MothershipLatch { get; set; }

	public IEnumerable<Force> AllDrones()
	{
		for (int i = 0; i < this.DronePorts.Count; i++)
		{
			if (this.DronePorts[i].Force != null)
			{
				yield return this.DronePorts[i].Force;
			}
		}
		yield break;
	}

	/// <summary>
	/// Unlike AllDrones, this yields only drones that are in play, as their C.
	/// </summary>
	public IEnumerable<MainConstruct> AllDronesConstructs()
	{
		for (int i = 0; i < this.DronePorts.Count; i++)
		{
			if (this.DronePorts[i].Force != null)
			{
				if (this.DronePorts[i].Force.IsInPlay)
				{
					yield return this.DronePorts[i].Force.C;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Unlatching comes first so that the linked port's drone latch is released through the
	/// callback before the latch is cleaned up and the ports are dropped.
	/// </summary>
	public void CleanUp()
	{
		this.MothershipLatch.Unlatch();
		this.MothershipLatch.CleanUp();
		this.DronePorts.Clear();
	}

	public List<DronePositioning> DronePorts = new List<DronePositioning>();

	public ForceMothershipAndDrone(Force force)
	{
		this.OurForce = force;
		// Callbacks for the two directions: latching this force to a port latches the port's drone
		// latch to this object, and unlatching releases it.
		this.MothershipLatch = new GenericLatch<DronePositioning>(delegate(DronePositioning t)
		{
			t.DroneLatch.LatchToThis(this);
		}, delegate(DronePositioning t)
		{
			t.DroneLatch.Unlatch(this);
		});
	}

	/// <summary>
	/// Releases every occupied port's drone, but the ports themselves stay registered.
	/// </summary>
	public void RemoveAllDrones()
	{
		foreach (DronePositioning dronePositioning in this.DronePorts)
		{
			if (dronePositioning.Force != null)
			{
				dronePositioning.DroneLatch.Unlatch();
			}
		}
	}

	/// <summary>
	/// Registering the same port twice is ignored with a warning. A port within 0.001 of an
	/// existing port's local position replaces it and inherits its drone: the drone is relatched if
	/// its force exists, otherwise only the id is carried over. The final LinkedCorrectly
	/// assignment is what later keeps the port from being pruned in TheseDronesWereJustLoaded.
	/// </summary>
	public void RegisterDronePort(DronePositioning port)
	{
		if (this.DronePorts.Contains(port))
		{
			AdvLogger.LogWarning("Drone port tried to register twice", LogOptions.WriteToServerConsole);
			return;
		}
		DronePositioning duplicate = (from t in this.DronePorts
		                              where (t.LocalPosition - port.LocalPosition).magnitude < 0.001f
		                              select t).FirstOrDefault<DronePositioning>();
		if (duplicate != null)
		{
			int droneForceId = duplicate.ForceId.Us;
			this.DronePorts.Remove(duplicate);
			this.DronePorts.Add(port);
			Force forceByID = ForceManager.Instance.GetForceByID(new ObjectId(droneForceId));
			if (forceByID != null)
			{
				port.DroneLatch.LatchToThis(forceByID.MothershipAndDrone);
			}
			else
			{
				AdvLogger.LogWarning("Could not find the force so assigning the force ID instead- does this matter?", LogOptions.None);
				port.ForceId.Us = droneForceId;
			}
		}
		else
		{
			this.DronePorts.Add(port);
			AdvLogger.LogInfo(string.Format("New drone port added at position {0}. A new port should only be registered when loading a legacy design or when a new SVS is placed or when loading in designer.", port.LocalPosition), LogOptions.LogToServerLogs);
		}
		port.LinkedCorrectly = this;
	}

	/// <summary>
	/// The drone is released before removal so it is not left latched to a port that is no longer
	/// tracked.
	/// </summary>
	public void UnregisterDronePort(DronePositioning port)
	{
		if (port.LinkedCorrectly == null)
		{
			AdvLogger.LogWarning("We're removing a drone port that was not correctly linked", LogOptions.WriteToServerConsole);
		}
		if (this.DronePorts.Contains(port))
		{
			if (port.DroneLatch.IsLatched)
			{
				port.DroneLatch.Unlatch();
			}
			this.DronePorts.Remove(port);
			return;
		}
		AdvLogger.LogWarning("Could not find the drone port to remove", LogOptions.WriteToServerConsole);
	}

	/// <summary>
	/// Each loaded drone latches to the nearest port, measured in this force's local frame, that is
	/// empty or holds a force from another fleet. For example, with free ports at 2 m and 5 m, the
	/// drone takes the 2 m port. Then every port holding an id re-latches its force's mothership
	/// latch, and ports never marked LinkedCorrectly are removed.
	/// </summary>
	public void TheseDronesWereJustLoaded(List<MainConstruct> drones)
	{
		if (drones.Count > 0)
		{
			foreach (MainConstruct mainConstruct in drones)
			{
				// A very large starting distance, so the first eligible port always becomes the
				// nearest.
				float nearestDistance = 1E+18f;
				float distance = 0f;
				DronePositioning nearestPort = null;
				foreach (DronePositioning candidatePort in this.DronePorts)
				{
					if (candidatePort.ForceId.Force == null || candidatePort.ForceId.Force.Fleet != this.OurForce.Fleet)
					{
						distance = (this.OurForce.C.SafeGlobalToLocal(mainConstruct.SafePosition) - candidatePort.GetLocalPosition()).magnitude;
						if (distance < nearestDistance)
						{
							nearestDistance = distance;
							nearestPort = candidatePort;
						}
					}
				}
				if (nearestPort != null)
				{
					nearestPort.DroneLatch.LatchToThis(mainConstruct.GetForce().MothershipAndDrone);
					AdvLogger.LogInfo(string.Format("Linked {0} to {1} with distance {2}m", mainConstruct.GetForce().Name, this.OurForce.Name, nearestDistance), LogOptions.None);
				}
				else
				{
					AdvLogger.LogWarning(string.Concat(new string[]
					{
						"Could not link drone \"",
						mainConstruct.GetForce().Name,
						"\" to mothership \"",
						this.OurForce.Name,
						"\"."
					}), LogOptions.WriteToServerConsole);
				}
			}
		}
		foreach (DronePositioning port in this.DronePorts)
		{
			if (!port.ForceId.IsMinusOne)
			{
				if (port.Force != null)
				{
					port.Force.MothershipAndDrone.MothershipLatch.LatchToThis(port);
				}
				else
				{
					AdvLogger.LogWarning("Could not find the force despite having the ID.", LogOptions.WriteToServerConsole);
				}
			}
		}
		int removedCount = this.DronePorts.RemoveAll((DronePositioning t) => t.LinkedCorrectly == null);
		if (removedCount > 0)
		{
			AdvLogger.LogWarning(string.Format("We have removed {0} drone ports as they were not correctly linked", removedCount), LogOptions.WriteToServerConsole);
		}
	}

	/// <summary>
	/// Wiping the ids of deleted drones first stops the later loop from moving them. While the
	/// mothership is out of play, each drone is placed at its port's global pose, computed from the
	/// mothership's game position and rotation.
	/// </summary>
	public void RunFixedUpdate()
	{
		foreach (DronePositioning dronePositioning in this.DronePorts)
		{
			if (dronePositioning.Force != null)
			{
				if (dronePositioning.Force.Deleted)
				{
					dronePositioning.ForceId.WipeForce();
				}
			}
		}
		if (!this.OurForce.IsInPlay)
		{
			Vector3 gamePositionOfForce = this.OurForce.GetGamePositionOfForce();
			Quaternion gameRotationOfForce = this.OurForce.GetGameRotationOfForce();
			foreach (DronePositioning port in this.DronePorts)
			{
				if (port.Force != null)
				{
					Vector3 pos = Transforms.LocalToGlobal(port.GetLocalPosition(), gamePositionOfForce, gameRotationOfForce);
					Quaternion rotation = Transforms.LocalRotationToGlobalRotation(port.GetLocalRotation(), gameRotationOfForce);
					port.ForceId.Force.SetPositionInFleetViaGlobalPosition(pos, rotation);
					port.ForceId.Force.SetIdealPositionAndRotationInFleetViaGlobalPositionAnRotation(pos, rotation);
				}
			}
		}
	}

	/// <summary>
	/// For an in-play mothership, each drone's current and ideal pose are set from its port's local
	/// pose combined with the main-thread position and rotation. An out-of-play mothership leaves
	/// its drones unchanged.
	/// </summary>
	public void UpdateDronesJustBeforeTheySpawn()
	{
		if (this.OurForce.IsInPlay)
		{
			Vector3 mainThreadPosition = this.OurForce.C.MainThreadPosition;
			Quaternion mainThreadRotation = this.OurForce.C.MainThreadRotation;
			foreach (DronePositioning dronePositioning in this.DronePorts)
			{
				if (dronePositioning.Force != null)
				{
					Vector3 pos = Transforms.LocalToGlobal(dronePositioning.GetLocalPosition(), mainThreadPosition, mainThreadRotation);
					Quaternion rotation = Transforms.LocalRotationToGlobalRotation(dronePositioning.GetLocalRotation(), mainThreadRotation);
					dronePositioning.ForceId.Force.SetPositionInFleetViaGlobalPosition(pos, rotation);
					dronePositioning.ForceId.Force.SetIdealPositionAndRotationInFleetViaGlobalPositionAnRotation(pos, rotation);
				}
			}
		}
	}
}
