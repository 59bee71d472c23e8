/*
 * A generic list of named points with a remembered selection. Every selected-point accessor goes
 * through SelectionValid. So an empty list or a null entry yields "-", a zero vector, an invalid
 * position return or null instead of an exception.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Avatar.Respawning;

public class PointCollection<T> where T : class, IPoint
{
    public List<T> Points = new List<T>();

    private int _selectedIndex = 0;

    public int Count => Points.Count;

    public void Add(T New)
    {
        Points.Add(New);
    }

    /// <summary>
    /// The index is clamped on write and again on read against the current Count. With three
    /// points, setting 7 stores 2, and if the list later shrinks to two points it reads back as 1.
    /// </summary>
    public int SelectedIndex
    {
        get
        {
            return _selectedIndex.Clamp(0, Count - 1);
        }
        set
        {
            _selectedIndex = value.Clamp(0, Count - 1);
        }
    }

    public bool SelectionValid
    {
        get
        {
            if (Count > 0)
            {
                return Points[SelectedIndex] != null;
            }
            return false;
        }
    }

    public string SelectedName => SelectionValid ? Points[SelectedIndex].Name : "-";

    public Vector3d SelectedUniversePosition => SelectionValid ? Points[SelectedIndex].PointReturn.Position : Vector3d.Zero;

    public IUniversePositionReturn SelectedUniversePositionReturn => SelectionValid ? Points[SelectedIndex].PointReturn : new UniversePositionReturnInvalid();

    public T SelectedPoint => SelectionValid ? Points[SelectedIndex] : null;

    /// <summary>
    /// Out-of-range indexes and null entries both give "-".
    /// </summary>
    public string Name(int i)
    {
        if (i >= 0 && i <= Count - 1)
        {
            return Points[i]?.Name ?? "-";
        }
        return "-";
    }

    public bool Exists(int i)
    {
        if (i >= 0 && i <= Count - 1)
        {
            return Points[i] != null;
        }
        return false;
    }
}
