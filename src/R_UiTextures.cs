using SeltaVel.Core.ResourceAccess;

/// <summary>
/// This class stores a list of textures that can be used within ui elements
/// this is basically a static collection of TexLoaders that can be used anywhere.
/// </summary>
public class R_UiTextures
{
    /// <summary>
    /// Blue and red cost icons are separate assets; only the blue one uses the Simple variant.
    /// </summary>
    public static TexLoader MaterialCostBlue = new TexLoader ("R_UiTextures/MaterialBlueSimple");
    public static TexLoader MaterialCostRed = new TexLoader ("R_UiTextures/MaterialRed");
    public static TexLoader Tick = new TexLoader("R_UiTextures/Tick");
    public static TexLoader Cross = new TexLoader("R_UiTextures/Cross");
}
