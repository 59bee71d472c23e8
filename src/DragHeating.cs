/*
 * Represents a heat source whose source text is the description passed to its constructor, fixed
 * for the object's lifetime.
 */
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;

public class DragHeating : HotObjectAbstract
{
    private string _description;

    public override string SourceString
    {
        get
        {
            return _description;
        }
    }

    public DragHeating(string description)
    {
        _description = description;
    }
}
