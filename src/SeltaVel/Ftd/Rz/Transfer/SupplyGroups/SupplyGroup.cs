/*
 * A supply group of forces. The list constructor wraps each member in a SupplyForce, takes the
 * team from the first member, and sets the centre to the mean of the members' game positions.
 * WorthTransfering counts the members whose own check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	public class SupplyGroup
	{
		public ObjectId Team { get; set; }

		public Vector3 GameworldCom { get; set; }

		public List<SupplyForce> SupplyForces { get; } = new List<SupplyForce>();

		public bool RateLimited { get; set; }

		public SupplyGroup()
		{
		}

		public SupplyGroup(List<IMemberOfSupplyGroup> forces)
		{
            // An empty list leaves the default team and a zero centre, which avoids dividing by a
            // zero count.
            if (forces.Count <= 0)
                return;
			// Only the first member's faction is used; the others are not compared with it.
			Team = forces[0].FactionId;
			Vector3 positionSum = Vector3.zero;
			foreach (IMemberOfSupplyGroup memberOfSupplyGroup in forces)
			{
				SupplyForces.Add(new SupplyForce(memberOfSupplyGroup));
				positionSum += memberOfSupplyGroup.GetGamePositionOfForce();
			}
			// Example: positions (0,0,0) and (10,0,20) give a centre of (5,0,10).
			GameworldCom = positionSum / forces.Count;
		}

		public int WorthTransfering()
		{
			int worthCount = 0;
			for (int index = 0; index < SupplyForces.Count; ++index)
			{
				if (SupplyForces[index].WorthTransfering())
					++worthCount;
			}

			return worthCount;
		}
    }
}
