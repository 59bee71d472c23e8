/*
 * A Unity component for a warp gate. Awake binds its global position to the main frame and finds
 * the Red, Green and Blue child markers. ChangeType shows the marker that matches its MapWarpGate
 * type, and Update warps through AdventureModeProgression when the primary force's bounds reach
 * the gate.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

public class WarpGate : MonoBehaviour
{
	private void Awake()
	{
		this.GlobalPosition = new GlobalPositionFromTransform(PlanetList.MainFrame, base.transform);
		this._red = base.transform.Find("Red");
		this._green = base.transform.Find("Green");
		this._blue = base.transform.Find("Blue");
	}

	private void Update()
	{
		if (!InstanceSpecification.i.Adventure.PrimaryForceExists)
		{
			return;
		}
		Force primaryForce = InstanceSpecification.i.Adventure.PrimaryForce;
		if (!Net.NotClient)
		{
			return;
		}
		// The check tests the gate centre and points 30 units either way along its up axis, using
		// a margin of −10, and it runs only where Net.NotClient holds.
		if (primaryForce.C.AllBasicsRestricted.InBoundsGlobalMargin(base.transform.position, -10) || primaryForce.C.AllBasicsRestricted.InBoundsGlobalMargin(base.transform.position - base.transform.up * 30f, -10) || primaryForce.C.AllBasicsRestricted.InBoundsGlobalMargin(base.transform.position + base.transform.up * 30f, -10))
		{
			AdvLogger.LogEvent("Warping", LogOptions.None);
			AdventureModeProgression.DoAWarp(this.MapWarpGate);
		}
	}

	/// <summary>
	/// MapWarpGate must be assigned before this runs. Any type other than the three handled here
	/// leaves the markers unchanged.
	/// </summary>
	public void ChangeType()
	{
		if (this.MapWarpGate.Type == WarpGateType.Easier)
		{
			this._red.gameObject.SetActive(false);
			this._blue.gameObject.SetActive(false);
			this._green.gameObject.SetActive(true);
			return;
		}
		if (this.MapWarpGate.Type == WarpGateType.Harder)
		{
			this._red.gameObject.SetActive(true);
			this._blue.gameObject.SetActive(false);
			this._green.gameObject.SetActive(false);
			return;
		}
		if (this.MapWarpGate.Type == WarpGateType.Alone)
		{
			this._red.gameObject.SetActive(false);
			this._blue.gameObject.SetActive(true);
			this._green.gameObject.SetActive(false);
		}
	}

	public IGlobalPosition GlobalPosition;

	public MapWarpGate MapWarpGate;

	private Transform _red;

	private Transform _green;

	private Transform _blue;
}
