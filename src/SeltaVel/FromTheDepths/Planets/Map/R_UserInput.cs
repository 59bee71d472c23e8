using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Resources;

/// <summary>
/// References to the resources prepared for user input on the map, such as the styles of the
/// order drawing.
/// </summary>
public class R_UserInput
{
    public static ScriptableObjectLoader<SO_OrderDrawing> SO_OrderDrawing = new ScriptableObjectLoader<SO_OrderDrawing>("R_UserInput/SO_OrderDrawing");
}
