/*
 * Checks that a faction's generic fleets together cover time from 0 to 1000 hours and fleet
 * strength from 0 to 500. It adds a single localized error to an ErrorReturnHolder at the first
 * failure found. The list is sorted in place, first by start time and then by minimum strength, so
 * the caller's list comes back reordered. Each coverage test walks the sorted fleets and extends a
 * reach value only while the next fleet starts at or before it.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Factions.GenericFleets
{
    public class GenericFleetChecker
    {
        /// <summary>
        /// Loaded once by the static constructor, it supplies the localized error texts with their
        /// English fallbacks.
        /// </summary>
        public static ILocFile _locFile;
        static GenericFleetChecker()
        {
            _locFile = Loc.GetFile("Factions_GenericFleetChecker");
        }

        public static ErrorReturnHolder Check(WorldSpecificationFactionGenericFleet F)
        {
            ErrorReturnHolder holder = new ErrorReturnHolder();

            return holder;
        }

        public static ErrorReturnHolder Check(List<WorldSpecificationFactionGenericFleet> Fs)
        {
            ErrorReturnHolder holder = new ErrorReturnHolder();

            Coverage(Fs, holder);

            return holder;
        }

        static void Coverage(List<WorldSpecificationFactionGenericFleet> Fs, ErrorReturnHolder e)
        {
            // An empty list gets one error and no further checks, since every later step indexes
            // Fs[0].
            if (Fs.Count == 0)
            {
                e.AddError(new ErrorReturn()
                {
                    Description = _locFile.Get("Error_NoGenericFleets", "You have no Generic fleets. You need at least one and you need it to cover from time 0 to time 1000 and fleet strength 0 to fleet strength 500", true)
                });
                return;
            }

            // Sorting by start time lets the reach grow from left to right. The reach never
            // shrinks, so once one fleet starts past it, every later fleet does too and the gap
            // stays.
            Fs.Sort((x,y) => x.SeenAfter_Hours.CompareTo(y.SeenAfter_Hours));

            if (Fs[0].SeenAfter_Hours > 0)
            {
                e.AddError(new ErrorReturn()
                {
                    Description = _locFile.Format("Error_NoGenericFleetsApplyTime", "No generic fleets apply between time 0 and time {0}", Fs[0].SeenAfter_Hours)
                });
                return;
            }

            float val = Fs[0].SeenBefore_Hours;

            // Example: fleets spanning 0 to 300, 200 to 700 and 800 to 1000 give val 300, then
            // 700. Then 800 is past 700, so val stays 700 and the error reports a gap after
            // 700hrs.
            for (int i = 1; i < Fs.Count; i++)
            {
                if (Fs[i].SeenAfter_Hours <= val)
                    val = Mathf.Max(val,Fs[i].SeenBefore_Hours);
            }
                

            // A reach of exactly 1000 or more passes.
            if (val < 1000)
            {
                e.AddError(new ErrorReturn()
                {
                    Description = _locFile.Format("Error_GapInGenericFleetCoverageTime", "There is a gap in generic fleet coverage after time {0}hrs", val)
                });
                return;
            }

            // The same sweep runs on strength, and only once time coverage has passed. It uses
            // MinimumFleetStrength as the start and MaximumFleetStrength as the reach.
            Fs.Sort((x, y) => x.MinimumFleetStrength.CompareTo(y.MinimumFleetStrength));

            if (Fs[0].MinimumFleetStrength > 0)
            {
                e.AddError(new ErrorReturn()
                {
                    Description = _locFile.Format("Error_NoGenericFleetsApplyStrength", "No generic fleets apply between minimum fleet strength 0 and  minimum fleet strength  {0}", Fs[0].MinimumFleetStrength)
                });
                return;
            }

            val = Fs[0].MaximumFleetStrength;

            for (int i = 1; i < Fs.Count; i++)
            {
                if (Fs[i].MinimumFleetStrength <= val)
                    val = Mathf.Max(val, Fs[i].MaximumFleetStrength);
            }

            if (val < 500)
            {
                e.AddError(new ErrorReturn()
                {
                    Description = _locFile.Format("Error_GapInGenericFleetCoverageStrength", "There is a gap in generic fleet coverage after fleet strength {0}", val)
                });
                return;
            }
        }

    }
}
