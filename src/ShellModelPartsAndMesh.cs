/*
 * Holds one shell design: its ordered part list, that list split into casing parts and shell
 * parts, a reversed copy of the shell parts, a validity flag and a mesh. The constructor works in
 * a fixed order: split the parts, check validity, make the reversed copy, build the mesh, and only
 * then add itself to the master list. ShellsInPlay counts live shells through interlocked updates,
 * and IsBeingMade starts true. The master list prunes the model only when ShellsInPlay is zero or
 * below and IsBeingMade is false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Core.Id;

public class ShellModelPartsAndMesh : IShellModelPartsAndMesh
{
    public void NoLongerBeingMade()
    {
        IsBeingMade = false;
    }

    public void ShellCreated()
    {
        // Interlocked keeps the count exact even when shells are created or destroyed on several
        // threads at once.
        Interlocked.Increment(ref ShellsInPlay);
    }

    public void ShellDestroyed()
    {
        Interlocked.Decrement(ref ShellsInPlay);
    }

    // Basics
    public int CustomiserId { get; private set; }
    public ObjectId ModelId { get; set; }
    public IShellModel_Mesh Mesh { get; private set; }
    public List<ShellModule> AllParts { get; private set; }
    public int AllPartsCount { get { return AllParts.Count; } }
    public List<ShellModule> ShellParts { get; private set; }
    public int ShellPartsCount { get { return ShellParts.Count; } }
    public List<ShellModule> ShellPartsNoseFirst { get; private set; }
    public List<ShellModule> ShellCasingParts { get; private set; }
    public int ShellCasingPartsCount { get { return ShellCasingParts.Count; } }
    /// <summary>
    /// A public field, not a property, so it can be passed by ref to Interlocked.
    /// </summary>
    public int ShellsInPlay = 0;
    public bool IsBeingMade { get; private set; } = true;

    public ShellModelPartsAndMesh(List<ShellModule> parts, int customiserId)
    {
        // A fresh id. ReceiveShell later overwrites it with the sender's id.
        ModelId = new ObjectId(true);
        CustomiserId = customiserId;
        // Stores the caller's list itself, not a copy. Its order drives CheckShellValid and
        // HasChanged.
        AllParts = parts;

        ShellParts = new List<ShellModule>();
        ShellCasingParts = new List<ShellModule>();
        // The split keeps the original order; every placement other than Casing goes to
        // ShellParts.
        foreach (var t in parts)
        {
            if (t.Placement == ShellPlacement.Casing)
            {
                ShellCasingParts.Add(t);
            }
            else
            {
                ShellParts.Add(t);
            }
        }

        CheckShellValid();

        // Reversed copy, so the last entry of ShellParts comes first.
        ShellPartsNoseFirst = new List<ShellModule>(ShellParts);
        ShellPartsNoseFirst.Reverse();

        // The mesh is built only after all part lists exist, since it receives this object.
        Mesh = new ShellModel_Mesh(this);

        // Register myself on the master list
        ShellModelMasterList.Instance.RegisterNewModel(this);
    }

    /// <summary>
    /// Deletes only the mesh and passes waitTime on to it; the master list removes the entry
    /// itself.
    /// </summary>
    public void Delete(float waitTime = 0)
    {
        Mesh.Delete(waitTime);
    }


    public bool ShellValid { get; private set; }

    /// <summary>
    /// The placements must never decrease in enum order, starting from Casing. Two ShellRear parts
    /// in a row, or two ShellFront parts in a row, make the shell invalid. The last part must not
    /// be a casing. For example, Casing, ShellRear, ShellRear fails at the second ShellRear. An
    /// empty list leaves lastPlacement at Casing and so is invalid.
    /// </summary>
    private void CheckShellValid()
    {
        ShellValid = true;
        var lastPlacement = ShellPlacement.Casing;

        foreach (var t in AllParts)
        {
            if (t.Placement < lastPlacement)
            {
                ShellValid = false;
                break;
            }

            if (t.Placement == ShellPlacement.ShellRear && lastPlacement == ShellPlacement.ShellRear)
            {
                ShellValid = false;
                break;
            }

            if (t.Placement == ShellPlacement.ShellFront && lastPlacement == ShellPlacement.ShellFront)
            {
                ShellValid = false;
                break;
            }

            lastPlacement = t.Placement;
        }

        if (lastPlacement == ShellPlacement.Casing || AllPartsCount == 0)
        {
            ShellValid = false;
        }
    }

    /// <summary>
    /// Compares only part types, position by position, so the same types in the same order count as
    /// unchanged.
    /// </summary>
    public bool HasChanged(List<ShellModule> newParts)
    {
        if (newParts.Count != AllPartsCount)
        {
            return true;
        }

        for (int i = 0; i < AllPartsCount; i++)
        {
            if (newParts[i].Type != AllParts[i].Type)
                return true;
        }

        return false;
    }
}
