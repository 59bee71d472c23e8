/*
 * Holds one store's current amount and its capacity, both serialised by Unity and defaulting to
 * 1000, and points back to the IConsumablesManager that pools it. The setters neither clamp nor
 * notify. The two SetTo methods are the paths that tell the manager its totals are stale. For
 * ConsumablesModule that sets a flag, and its next call clamps and rebalances every container.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

[Serializable]
public class ConsumablesContainer : IConsumableContainer
    {
        
        public static ILocFile _locFile = Loc.GetFile("Resources_Consumables_Container");
        
        [UnityEngine.SerializeField] 
        private float _quantity = 1000;
        [UnityEngine.SerializeField] 
        private float _maximum = 1000;

        public float fQuantity { get => _quantity; set => _quantity = value; }
        public float Maximum => _maximum;
        
        
        public IConsumablesManager Manager { get; set; }

        public ConsumablesContainer(float max, float quantity)
        {
            _maximum = max;
            fQuantity = quantity;
        }

        public ConsumablesContainer()
        {
            
        }


        public void SetMaximum(float max)
        {
            _maximum = max;
        }

        public void SetToZeroAndUpdateManager()
        {
            fQuantity = 0;
            if (Manager != null) Manager?.SupplyLevelExternallyChanged();
        }

        public void SetToMaxAndUpdateManager()
        {
            fQuantity = Maximum;
            if (Manager != null) Manager.SupplyLevelExternallyChanged();
        }

        public float Fraction
        {
            // With a Maximum of zero this float division gives NaN or infinity, since nothing
            // guards it.
            get { return fQuantity / Maximum; }
        }

        public string GetString()
        {
            return _locFile.Format("Return_Of", "{0} of {1}", Rounding.R0(fQuantity), Maximum);
        }
    }
