/*
 * Result of a drag box selection: the forces and fleets found inside the box, both lists starting
 * empty.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class ClickAndDragSelection
    {
        public List<Force> Forces = new List<Force>();

        public List<Fleet> Fleets = new List<Fleet>();
    }
}
