/*
 * Updates each fleet's blockade state from the positions of enemy fleets, measuring distance on
 * the horizontal plane only. A fleet that is not blockaded becomes blockaded when a fleet at war
 * with it comes within the start distance. A fleet already blockaded stays so only while some
 * blockaded enemy is within the end distance, five units farther out; otherwise its blockade is
 * removed. States change in place during the pass, so results can depend on list order.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.Blockading
{
    public class BlockadeManager
    {
        private readonly Func<ObjectId, ObjectId, bool> _isAtWar;
        private readonly float _startDistanceSquared;
        private readonly float _endDistanceSquared;

        public BlockadeManager(Func<ObjectId, ObjectId, bool> isAtWar)
        {
            _isAtWar = isAtWar;
            float startDistance = CampaignConstants.blockadeStartDistance;
            // The 5-unit margin means a blockade held by a blockaded enemy is not dropped the
            // moment that enemy moves just past the start distance.
            float endDistance = startDistance + 5f;
            // Both limits are squared so they can be compared with squared distances without a
            // square root.
            _startDistanceSquared = startDistance * startDistance;
            _endDistanceSquared = endDistance * endDistance;
        }

        public void RunBlockadeChecks(IEnumerable<IBlockadeFleet> fleets)
        {
            if (fleets == null) return;
            foreach (var fl1 in fleets)
            {
                if (fl1.Deleted)
                {
                    continue;
                }
                // Dead blueprint fleets lose any blockade and are skipped here. The check below
                // also stops them from blockading others.
                if ((fl1).IsDeadBlueprintFleet())
                {
                    (fl1).BlockadeInfo.RemoveBlockade();
                    continue;
                }
                bool foundBlockade = false;
                foreach (var fl2 in fleets)
                {
                    if (fl2.Deleted) continue;
                    if ((fl2 == fl1) || ((fl2).IsDeadBlueprintFleet()) || !_isAtWar(fl2.FactionId, fl1.FactionId))
                    {
                        continue;
                    }
                    // The vertical separation is ignored, so height does not affect blockading.
                    double sqdMag = Vectors.sqrMagnitudeNoY(fl1.UniversalPosition - fl2.UniversalPosition);
                    if (sqdMag <= _endDistanceSquared)
                    {
                        //Two things happen here - a fleet is removed from blockade if another is in range, and the farthest out blockader is reset
                        if(fl2.BlockadeInfo.IsBlockaded)
                        {
                            if(fl1.BlockadeInfo.IsBlockaded)
                            {
                                // This is the only way a fleet that was already blockaded when its
                                // loop began keeps its blockade.
                                foundBlockade = true; //When fleets are in blockade range, true is returned so that if something removes itself the blockade is not removed
                                fl1.BlockadeInfo.SetBlockadingFleet(fl2, sqdMag);
                            }
                        }
                        
                        
                    }
                    if (sqdMag <= _startDistanceSquared)
                    {
                        if (!fl1.BlockadeInfo.IsBlockaded)
                        {
                            fl1.BlockadeInfo.SetBlockadingFleet(fl2, sqdMag);
                            foundBlockade = true;
                        }
                        else
                        {
                            fl1.BlockadeInfo.SetBlockadingFleet(fl2, sqdMag);
                        }
                    }
                }
                // A blockaded fleet with no qualifying enemy found in this pass is released.
                if (!foundBlockade && (fl1).BlockadeInfo.IsBlockaded)
                {
                    (fl1).BlockadeInfo.RemoveBlockade();
                }
            }
        }
    }
}
