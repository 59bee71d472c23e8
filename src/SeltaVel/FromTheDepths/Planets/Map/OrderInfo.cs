/*
 * Plain data holder for an order's outcome, route, error and description text, affected fleets and
 * forces, and an optional fnGiveOrder action taking a FrameOrderDrawer, which starts null.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Drawing;
using SeltaVel.Ftd.Planets.Factions;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class OrderInfo
    {
        public OrderOutcome eOutcome;

        public OrderRoute eRoute;

        public string ErrorString = "";

        public string DescriptionString = "";

        public Action<FrameOrderDrawer> fnGiveOrder = null;

        public List<Fleet> AffectedFleets = new List<Fleet>();

        public List<Force> AffectedForces = new List<Force>();

        public OrderInfo()
        {
        }
    }
}
