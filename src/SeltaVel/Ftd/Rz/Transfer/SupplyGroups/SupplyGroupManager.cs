/*
 * Holds the current supply groups along with a time of last redistribution and a static interval
 * between redistributions. Groups are added through two AddANewGroup overloads and removed only
 * all at once by ClearAllGroups.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Widgets;
using JetBrains.Annotations;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	public class SupplyGroupManager
	{
        public int GroupCount => Groups.Count;

        /// <summary>
        /// Static, so every manager shares this value.
        /// </summary>
        public static float TimeBetweenRedistributions = 1f;

		public List<SupplyGroup> Groups { get; } = new List<SupplyGroup>();

		public GameTime TimeOfLastRedistribution { get; } = new GameTime();

		public void ClearAllGroups()
		{
			Groups.Clear();
		}

		[CanBeNull]
		public SupplyGroup AddANewGroup(SupplyGroup group)
		{
			// Added as given, with no null or duplicate check; adding the same group twice lists
			// it twice.
			Groups.Add(group);
			return group;
		}

	    [CanBeNull]
	    public SupplyGroup AddANewGroup(List<IMemberOfSupplyGroup> forces)
	    {
	        // Fewer than two members gives null and adds nothing, so this overload never creates a
	        // one-force group.
	        if (forces.Count <= 1)
                return null;    
	        var worker = new SupplyGroup(forces);
	        Groups.Add(worker);
	        return worker;
	    }
    }
}
