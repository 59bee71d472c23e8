/*
 * Exposes two on/off flags for one paint index, stored in shared ColorsData. Each flag is stored
 * inverted: the index sits in a list only while the flag is off, so an index that is absent reads
 * as true.
 */
using System.Collections.Generic;
using SeltaVel.Ui.Special.PopUps.Internal;

public class CamoControl : ICamoFlagControl
{
    private readonly ColorsData _data;
    private readonly int _paintIndex;

    public CamoControl(ColorsData data, int paintIndex)
    {
        _data = data;
        _paintIndex = paintIndex;
    }

    public bool CamoActive
    {
        get
        {
            return !_data.ColorsWithCamoDisabled.Us.Contains(_paintIndex);
        }
        set
        {
            // Turning a flag on removes the index, and turning it off adds the index only if it is
            // absent, so this setter never adds a duplicate to the list.
            if (value)
            {
                _data.ColorsWithCamoDisabled.Remove(_paintIndex);
            }
            else
            {
                if (!_data.ColorsWithCamoDisabled.Us.Contains(_paintIndex))
                {
                    _data.ColorsWithCamoDisabled.Add(_paintIndex);
                }
            }
        }
    }

    public bool PaintOverCamo
    {
        get
        {
            return !_data.ColorsWherePaintIsNotOverCamo.Us.Contains(_paintIndex);
        }
        set
        {
            if (value)
            {
                _data.ColorsWherePaintIsNotOverCamo.Remove(_paintIndex);
            }
            else
            {
                if (!_data.ColorsWherePaintIsNotOverCamo.Us.Contains(_paintIndex))
                {
                    _data.ColorsWherePaintIsNotOverCamo.Add(_paintIndex);
                }
            }
        }
    }
}
