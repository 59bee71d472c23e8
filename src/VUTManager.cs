/*
 * Ordered list of vehicle-under-test specs edited from the GUI, with add, remove, reorder, clear
 * and cost totals. AssignPositions writes formation offsets and rotations into each spec by list
 * position, so it must run after any reordering and before the specs are spawned.
 */
using System.Collections.Generic;
using SeltaVel.Core.Types;
using UnityEngine;

public class VUTManager : I_GUI_VUTManager
{
    private List<VUTSpec> _Vuts = new List<VUTSpec>();

    public enumFormation eFormation
    {
        get;
        set;
    }

    public int VutCount
    {
        get
        {
            return this._Vuts.Count;
        }
    }

    public int VutCapacity
    {
        get
        {
            // Four slots in total; for example 3 specs leave 1.
            return 4 - this._Vuts.Count;
        }
    }

    public bool AddVUT(VUTSpec spec)
    {
        this._Vuts.Add(spec);
        return true;
    }

    public void ClearAll()
    {
        this._Vuts.Clear();
    }

    public VUTSpec GetSpec(int index)
    {
        return this._Vuts[index];
    }

    public void RemoveSpec(int index)
    {
        this._Vuts.RemoveAt(index);
    }

    public bool MoveUp(int index)
    {
        bool result;
        if (index > 0)
        {
            // Inserts a copy one place earlier, then removes the original, now shifted to index +
            // 1: [A,B,C] at index 2 becomes [A,C,B,C], then [A,C,B].
            this._Vuts.Insert(index - 1, this._Vuts[index]);
            this._Vuts.RemoveAt(index + 1);
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    public bool MoveDown(int index)
    {
        bool result;
        if (index < this.VutCount - 1)
        {
            // Inserts a copy after the next item, then removes the original: [A,B,C] at index 0
            // becomes [A,B,A,C], then [B,A,C].
            this._Vuts.Insert(index + 2, this._Vuts[index]);
            this._Vuts.RemoveAt(index);
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    public void AssignPositions()
    {
        Formation formation = this.GetFormation();
        formation.Align(Vector3d.Zero, Quaternion.identity);
        for (int i = 0; i < this.VutCount; i++)
        {
            this._Vuts[i].PositionOffset = formation.GetAlignedPosition(i).ToSingle();
            this._Vuts[i].RotationOffset = formation.GetAlignedRotation(i);
        }
    }

    private Formation GetFormation()
    {
        Formation result;
        if (this.eFormation == enumFormation.Column)
        {
            result = Formations.Column(this.VutCount, 100f, 0f, 0f);
        }
        else if (this.eFormation == enumFormation.Circle)
        {
            result = Formations.Circle(this.VutCount, 100f, 0f, 0f);
        }
        else
        {
            // Any formation other than Circle falls back to Column with the same arguments.
            result = Formations.Column(this.VutCount, 100f, 0f, 0f);
        }
        return result;
    }

    public float GetTotalResourceCostOfAllVUTs()
    {
        float total = 0f;
        foreach (VUTSpec current in this._Vuts)
        {
            // Null entries are skipped; each cost includes subs and drones and is converted to
            // resource points.
            if (current != null)
            {
                total += current.Blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones).ConvertToResourcePointCost();
            }
        }
        return total;
    }
}
