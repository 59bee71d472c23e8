/*
 * Holds a laser combiner's node, rebuilt on each feeler pass. Before the pass it clears the
 * colorer and optics lists. Afterwards it computes the field of fire from the share of steering
 * optics, and applies the found colorer or else queues the combiner's own colour.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Controls;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;



public class LaserCombinerNode : GovernedNode<LaserCombiner>
{
	public float FieldOfFire;
	public LaserColorer colorer;

	public float Accuracy
	{
		get
		{
			return LaserConstants.CombinerAccuracy;
		}
	}

	public float Attenuation
	{
		get
		{
			// Focus optics narrow the spread. For example, 2 focus optics give
			// BaseCombinerAttenuation / 4.
			return LaserConstants.BaseCombinerAttenuation / (2 + focusOptics.Count);
		}
	}

	public List<LaserFocusOptics> focusOptics = new List<LaserFocusOptics>();

	public List<LaserSteeringOptics> steeringOptics =new List<LaserSteeringOptics>();

	public List<LaserOptics> allOptics =new List<LaserOptics>();


	public LaserCombinerNode(AllConstruct C, LaserCombiner B) : base(C, 10000, B)
	{

	}

	protected override void OnNodeDestroy()
	{
	}

	public override void PriorToSendingOutFeelers()
	{
		// Clearing first means the lists and the colorer hold only what this feeler pass finds.
		colorer = null;
		focusOptics.Clear ();
		steeringOptics.Clear ();
		allOptics.Clear ();
	}

	public override void AfterSendingOutFeelers()
	{
		// With no optics the spread is taken as 0, which gives the minimum arc.
		// Example: 1 steering of 4 optics gives spread 1 and arc multiplier × max(20/6, 300/8) =
		// 37.5.
		var spread = allOptics.Count == 0 ? 0f : Mathf.Min (1f, ((4f * steeringOptics.Count) / allOptics.Count));
		FieldOfFire = LaserConstants.CombinerFieldOfFireMultiplier * Mathf.Max (20f/(2+allOptics.Count), (300 * spread) / (4 + allOptics.Count));

		// A connected colorer applies its own settings. Without one, the combiner's stored colour
		// goes through its ColorCallback.
		if (colorer != null) {
			colorer.ApplyChangesToBeam ();
			return;
		}

		GoverningBlock.ColorCallback.Enqueue ((Color)GoverningBlock.ColorData.Color);
	}
}
