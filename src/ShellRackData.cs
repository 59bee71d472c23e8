/*
 * Save record for one shell rack. It links to its runtime rack model and holds the customiser id
 * of the shell chambered at save time, with -1 for none. ShellRackModelAbstract.LoadSavedShells
 * reads the id back to rebuild the chambered shell and then resets it to -1.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Serialisation.AsDouble;

using global::SeltaVel.Core.Serialisation;
using global::SeltaVel.Core.Serialisation.AsDouble;
using global::SeltaVel.Core.Serialisation.Parameters.Prototypes;
using global::SeltaVel.Core.Widgets;

public class ShellRackData : PrototypeSystem
{
    /// <summary>
    /// Set by the ShellRackModelAbstract constructor, which gives the save record access to the
    /// live chamber.
    /// </summary>
    public IShellRackModel ShellRackModel;

    [Variable(0U, "", "")]
    public Var<int> LoadedShellId { get; set; } = new Var<int>(-1);
    public ShellRackData(uint uniqueId) : base(uniqueId)
    {
    }

    public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
    {
        // The id is refreshed only while writing, so reading a save keeps the loaded value for
        // LoadSavedShells to use.
        if (s.Writing)
        {
            var shell = this.ShellRackModel?.LoadedShell; // Using null conditional to avoid null reference exceptions
            LoadedShellId.Us = shell?.PartsAndMesh.CustomiserId ?? -1; // Using null-coalescing to provide a default value
        }
        base.Save(s, criteria);
    }
}
