/*
 * Wraps the generic grid caster so that it works with GridCastHit and GridCastReturn. Constructors
 * and Setup overloads pass origin, direction, range, surface count and start-point counting on to
 * the return. The cast methods run against every construct, a filtered set, or one construct, and
 * hand back the same return object that holds the hits. The static helpers build a temporary
 * caster around a return the caller already has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;

namespace SeltaVel.GridCasts
{
    public class GridCasting : GridCaster<GridCastHit, GridCastReturn>
    {
        /// <summary>
        /// By default the cast reaches 10000 and stops after one surface.
        /// </summary>
        public GridCasting(Vector3 origin, Vector3 direction, float range = 10000, int surfacesToHit = 1,bool countStartingPoint = true) : base(new GridCastReturn(origin, direction, range, surfacesToHit, countStartingPoint))
        {
            
        }

        public GridCasting(GridCastReturn hits) : base(hits)
        {
            
        }

        public GridCasting() : base(new GridCastReturn())
        {
            
        }

        public void Setup(Vector3 p, Vector3 d, float r, int surfacesToHit = 1, bool countStartingPoint = true)
        {
            Hits.Setup(p, d, r, surfacesToHit, countStartingPoint);
        }
        
        public void Setup(Vector3 p, Vector3 d, float r, int surfacesToHit, bool countStartingPoint, Vector3 projectileVelocity)
        {
            Hits.Setup(p, d, r, surfacesToHit, countStartingPoint, projectileVelocity);
        }

        public void FinishedWithForNow()
        {
            Hits.FinishedWithForNow();
        }
        
        /// <summary>
        /// Casts against every construct in StaticConstructablesManager and returns the caster's
        /// own return object, not a copy.
        /// </summary>
        public GridCastReturn GridCastAllConstructables()
        {
            List<MainConstruct> all = StaticConstructablesManager.constructables;
            AllConstructs(all);
            return Hits;}
        
        /// <summary>
        /// The filter is applied lazily as AllConstructs walks the sequence.
        /// </summary>
        public GridCastReturn GridCastAllConstructables(Func<IMainConstructBlock, bool> fnSelect)
        {
            var all = StaticConstructablesManager.constructables.Where(fnSelect);
            AllConstructs(all);
            return Hits; }
        
        public GridCastReturn GridCastOneConstructables(ICastableParent construct)
        {
            OneConstruct(construct);
            return Hits; }

        /// <summary>
        /// Hits are written into the supplied return, which is also what comes back.
        /// </summary>
        public static GridCastReturn GridCastAllConstructables(GridCastReturn hits)
        {
            GridCasting gridCasting = new GridCasting(hits);
		    return gridCasting.GridCastAllConstructables();
        }

        public static GridCastReturn GridCastOneConstructable(GridCastReturn hits, ICastableParent construct)
        {
            GridCasting gridCasting = new GridCasting(hits);
            return gridCasting.GridCastOneConstructables(construct);
        }
    }
}
