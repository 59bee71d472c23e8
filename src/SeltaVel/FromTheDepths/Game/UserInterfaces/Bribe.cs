/*
 * Holds a bribe amount of material in `natural`. It can cap that amount at the store's available
 * material, turn it into relationship changes, and take it from the store, for example 5000 gives
 * 2.5 directly and 0.5 between two other entities.
 */
using SeltaVel.Core.UniverseRepresentation;
using System.Linq;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	internal class Bribe
	{
        public Bribe(int natural)
        {
            this.natural = natural;
        }

        public void LimitToAvailableResource(IResourceStoreGroup TRS)
		{
			// The quantity is floored before the comparison, so a store with 99.7 material caps a
			// bribe of 150 at 99.
			natural = Mathf.Min(natural, Mathf.FloorToInt((float)TRS.iMaterial.Quantity));
		}

		public float CalculateRelationshipChange() => natural / 2000f;

        public float CalculateRelationshipChangeForTwoOtherEntities() => natural / 10000f;
        

        public void GiveBribe(IResourceStoreGroup TRS)
		{
			TRS.iMaterial.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(natural);
		}

		public int natural;
	}
}
