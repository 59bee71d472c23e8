/*
 * Wraps a Blueprint and caches two values computed from it on first read: the material cost, and a
 * block count that leaves out subconstructs that fail IsSubConstructable. NaN marks the cost as
 * not yet computed and 0 marks the count. Neither cache is reset if Blueprint is reassigned.
 */
using System.Collections.Generic;

namespace SeltaVel.Ui.CustomBattleMode
{
    //wrapper for blueprints
    public class CustomBattleSetupVehicle
    {
        public Blueprint Blueprint;

        public string Name => Blueprint?.blueprintName;
        
        /// <summary>
        /// With a null Blueprint, the getter skips the calculation and keeps returning NaN.
        /// </summary>
        private float _materialCost = float.NaN;
        public float MaterialCost
        {
            get
            {
                //lazy calc material cost
                if( float.IsNaN(_materialCost) && Blueprint != null )
                {
                    _materialCost = Blueprint.CalculateResourceCost( ValueQueryType.IncludeSubObjects ).Material;
                }
                
                return _materialCost;
            }
        }

        /// <summary>
        /// A computed count of 0 cannot be told apart from "not computed", so it is worked out
        /// again on every read.
        /// </summary>
        private int _blockCount = 0;
        public int BlockCount
        {
            get
            {
                //lazy calc block count
                if( _blockCount == 0 && Blueprint != null )
                {
                    _blockCount = Blueprint.CalculateTotalBlockCount();
                    
                    //deduct count for subcontructs - these aren't counted for the active force
                    List<Blueprint> subConstructs = Blueprint.SCs.FindAll( bp => !bp.IsSubConstructable() );
                    foreach( Blueprint subBp in subConstructs)
                    {
                        // Example: 500 blocks in total with two such subconstructs of 120 and 30
                        // blocks leaves 350.
                        _blockCount -= subBp.CalculateTotalBlockCount();
                    }
                }
                
                return _blockCount;
            }
        }

        public CustomBattleSetupVehicle( Blueprint blueprint)
        {
            Blueprint = blueprint;
        }
    }
}
