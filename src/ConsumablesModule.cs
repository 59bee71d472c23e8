/*
 * Pools many consumable containers into one resource level, keeping a double Quantity and a
 * Maximum total and holding each container at the shared fill fraction. Take, Give and the setters
 * change Quantity, then Redistribute writes the fraction back into each container. When a
 * container is changed from outside, SupplyLevelExternallyChanged only sets a flag. Most public
 * methods check that flag first and run Reassess, which rebuilds the totals from the containers.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using UnityEngine;

public class ConsumablesModule : ResourceLevelAbstract, IConsumablesManager
{

    public static ILocFile _locFile = Loc.GetFile("Resources_Consumables_Module");
    
	private readonly List<IConsumableContainer> _containers = new List<IConsumableContainer>();
    private bool _reassessmentNeeded = false;
    private float _growthCounter = 0;

    public Vector3i LP { get; set; }

    
    public override float Maximum { get; set; }

    public override float fQuantity
    {
        get { return (float)Quantity; }
        set { Quantity = value;  }
    }

    public override double Quantity { get; set; }

    public float GrowthPerPeriodPerContainer { get; set; }
    public float GrowthPeriod { get; set; }

    public int ContainerCount
    {
        get { return _containers.Count; }
    }

    public override enumResourceType Type { get; set; }

    public void ClearContainerList()
    {
        _containers.Clear();
        Maximum = 0;
        Quantity = 0;
    }

    public string GetStringDescription()
    {
        if (_reassessmentNeeded)
        {
            Reassess();
        }
        
        return _locFile.Format("Return_Of%", "{0} of {1} ({2}%)", 
            UnityEngine.Mathf.Round(fQuantity), UnityEngine.Mathf.Round(Maximum), Rounding.R1(GetFraction() * 100));
    }

    public void AddContainer(IConsumableContainer instance)
    {
        if (_reassessmentNeeded)
        {
            Reassess();
        }
		
        if (!_containers.Contains(instance))
        {
            _containers.Add(instance);
            
            Quantity += instance.fQuantity;
            Maximum += instance.Maximum;
            
            // Exact float comparison, so any difference in fill fraction triggers Reassess.
            // Example: totals of 500/1000 plus a full 1000/1000 container give 1500/2000 = 0.75;
            // the new container's 1.0 differs, so both end at 75%, 750 each.
            if (!(instance.fQuantity/instance.Maximum ==  (Quantity / Maximum)))
            {
                Reassess();
            }

            // With Manager set, the container's SetTo methods can flag this module as stale.
            instance.Manager = this;

        }

    }


    public void RemoveContainer(IConsumableContainer instance)
    {
	    
        if (_reassessmentNeeded)
        {
            Reassess();
        }

        if (_containers.Contains(instance))
        {
            _containers.Remove(instance);
            Quantity -= instance.fQuantity;
            Maximum -= instance.Maximum;
            instance.Manager = null;

            // Reassess rebuilds the totals from the remaining containers, which overwrites the two
            // subtractions above; the removed container keeps its own amount.
            Reassess();
        }
    }
	 
    public void RemoveContainerRedistributeResource(IConsumableContainer instance)
    {
	    
        if (_reassessmentNeeded)
        {
            Reassess();
        }

        if (_containers.Contains(instance))
        {
            _containers.Remove(instance);
            // Quantity is not reduced, so the removed container's contents stay pooled, and
            // Redistribute clamps them to the smaller Maximum. Example: two 1000-capacity
            // containers holding 1500 lose one, Maximum drops to 1000 and Quantity is clamped from
            // 1500 to 1000.
            Maximum -= instance.Maximum;
            instance.Manager = null;

            Redistribute();
        }
    }


    public void Redistribute()
    {
        Quantity = Maths.Clamp(Quantity, 0, Maximum);
        
        // Below a capacity of 0.000001 the fraction is 0, so every container is emptied instead of
        // dividing by zero.
        var fraction = Maximum > 0.000001d ? Quantity / Maximum : 0;

        for (int i = 0; i < _containers.Count; i++)
        {
            var container = _containers[i];

            container.fQuantity = (float)(container.Maximum * fraction);
        }
    }

    public void Reassess()
    {
        _reassessmentNeeded = false;
        Quantity = 0;
        Maximum = 0;

        for (int i = 0; i < _containers.Count; i++)
        {
            var container = _containers[i];
            
            // Each container is clamped to its own range before summing, which cuts back an
            // outside write that went past capacity or below zero.
            container.fQuantity = Mathf.Clamp(container.fQuantity, 0, container.Maximum);
            
            Quantity += container.fQuantity;
            Maximum += container.Maximum;

        }
        
        Redistribute();
    }

    /// <summary>
    /// when you take away a resource level
    /// </summary>

    public override bool Take(float delta)
    {
        if (_reassessmentNeeded)
        {
            Reassess();
        }

        if (Mathf.Abs(delta) < 0.000001)
        {
            return true;
        }
        
		
        if (delta < 0)
        {
            AdvLogger.LogWarning("Usage is negative, returning");
            return false;
        }
		
        // No partial take: if the pool holds less than asked, nothing is removed and false is
        // returned.
        if (Quantity < delta)
        {
            return false;
        }
		
		
        Quantity -= delta;
        Redistribute();

        return true;
    }

    public override float TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(float delta)
    {
        if (_reassessmentNeeded)
        {
            Reassess();
        }

        if (float.IsNaN(delta))
        {
            return 0f;
        }
		
        if (delta < 0)
        {
            AdvLogger.LogWarning("Usage is negative, returning.");
            return delta;
        }
		
        // Equality falls through to the branch below, which empties the pool and returns 0.
        // Example: Quantity 30 and delta 50 return 20 and leave the pool empty.
        if (delta < Quantity)
        {
            Take(delta);
            return 0;
        }
		
        var extra = delta - Quantity;
        Quantity = 0;
        Redistribute();
		
        return (float) extra;
    }
	
    /// <summary>
    /// when you give a resource level
    /// </summary>
    public override float Give(float delta)
    {
        if (_reassessmentNeeded)
        {
            Reassess();
        }

        if (delta < 0)
        {
            AdvLogger.LogWarning("Provision is negative, returning");
            return delta;
        }

        // An overfull total is rebuilt from the containers first, so the overflow below is
        // measured against real capacity.
        if (Quantity > Maximum)
        {
            AdvLogger.LogWarning($"Overfull- maximum is {Maximum} but quantity is {fQuantity}. Reassessing capacity.");
            Reassess();
        }

        Quantity += delta;
            
        // Example: Quantity 900, Maximum 1000, delta 250 gives an overflow of 150, and Quantity is
        // clamped to 1000.
        var overflow = UnityEngine.Mathf.Max(fQuantity - Maximum, 0);
			
        Quantity = System.Math.Min(Quantity, Maximum);

        if (delta > 0)
        {
            Redistribute();
        }
        
        return overflow;
    }


    public override float GetFraction(float div0value = 0)
    {
        if (_reassessmentNeeded)
        {
            Reassess();
        }
		
        return Maximum == 0 ? div0value : fQuantity / Maximum;
    }
	

    public void SupplyLevelExternallyChanged()
    {
        _reassessmentNeeded = true;
    }

    public void RunGrowth(float dt)
    {
        if (_reassessmentNeeded)
        {
            Reassess();
        }
        
        
        _growthCounter += dt;
        // Only one period is consumed per call, so a dt spanning several periods grows once and
        // carries the rest in the counter.
        if (_growthCounter > GrowthPeriod)
        {
            _growthCounter -= GrowthPeriod;
            Quantity = 0;

            for (int i = 0; i < _containers.Count; i++)
            {
                var container = _containers[i];

                // Every container gains the same absolute amount, capped at its own Maximum. No
                // Redistribute follows, so containers of different sizes can end at different
                // fractions. Quantity is rebuilt as their sum, while Maximum is left unchanged.
                container.fQuantity = Mathf.Min(container.fQuantity + GrowthPerPeriodPerContainer, container.Maximum);

                Quantity += container.fQuantity;
            }
            
        }
    }

    public void Client_SetQuantity(float quantity)
    {
        if (_reassessmentNeeded)
        {
            Reassess();
        }
        
        // Only the lower bound is enforced here; Redistribute clamps the upper bound to Maximum.
        quantity = UnityEngine.Mathf.Max(0, quantity);

        if (quantity == Quantity)
        {
            return;
        }

        Quantity = quantity;

        Redistribute();
    }

    public override void SetQuantity(double d)
    {
        Client_SetQuantity((float) d);
    }

    public float GetSyncFloat()
    {
        return fQuantity;
    }

    public void SetSyncFloat(float n)
    {
        Client_SetQuantity(n);
    }

    public override IResourcePacket CleanUp()
    {
        // Empties the list only; Quantity and Maximum keep their values, and no packet is
        // returned.
        _containers.Clear();
        return null;
    }
}
