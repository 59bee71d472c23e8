/*
 * Kind of save action: none, a new save or an overwrite.
 */
namespace SeltaVel.Ftd.Modes.Common.LoadSaveUis
{
    public enum SaveType
    {
        None,

        New,

        Overwrite
    }
}
