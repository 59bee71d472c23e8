/*
 * Declares the saved settings for four detail-texture slots: alloy, metal, heavy armour and wing.
 * Each slot has a text reference and a size, and each setting carries scrape attributes with a
 * localisation key, label, tooltip and order number. The constructable mesh merger attaches change
 * actions to these values and applies them to its material copies.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class CustomMapData : PrototypeSystem
{
    /// <summary>
    /// Loaded once in the static constructor before any instance exists, so all instances share the
    /// same localisation file.
    /// </summary>
    public static ILocFile _locFile;

    static CustomMapData()
    {
        _locFile = Loc.GetFile("Modules_ChunkController");
    }

    /// <summary>
    /// Texture references take order numbers 0 to 3 and sizes take 10 to 13. The references start
    /// empty and, unlike the sizes, carry no VariableModifier.
    /// </summary>
    [LocalVariableScraped(0u, "###Modules_ChunkController.Attribute_AlloyTextureReference", "Alloy texture reference", "#Camo or www.website.com/digitalCamo.jpg")]
    public VarString Alloy { get; set; } = new VarString("", 9500);

    [LocalVariableScraped(1u, "###Modules_ChunkController.Attribute_MetalTextureReference", "Metal texture reference", "#Camo or www.website.com/digitalCamo.jpg")]
    public VarString Metal { get; set; } = new VarString("", 9500);

    [LocalVariableScraped(2u, "###Modules_ChunkController.Attribute_HeavyArmourTextureReference", "Heavy armour texture reference", "#Camo or www.website.com/digitalCamo.jpg")]
    public VarString HeavyArmour { get; set; } = new VarString("", 9500);

    [LocalVariableScraped(3u, "###Modules_ChunkController.Attribute_WingTextureReference", "Wing texture reference", "#Camo or www.website.com/digitalCamo.jpg")]
    public VarString Wing { get; set; } = new VarString("", 9500);

    /// <summary>
    /// Each size slider runs from 0.01 to 1 in steps of 0.01, the same range its VarFloatClamp
    /// enforces, and defaults to 0.1. The merger uses the value for both axes of the texture scale,
    /// so 0.1 becomes Vector2(0.1, 0.1).
    /// </summary>
    [VariableModifier(SaveModifier.SaveWithAutoSave, true, true)]
    [LocalSliderScraped(10u, "###Modules_ChunkController.Attribute_AlloySize", "Alloy size", "Change the texture scale. Smaller usually looks better.", 0.01f, 1f, 0.01f)]
    public VarFloatClamp AlloySize { get; set; } = new VarFloatClamp(0.1f, 0.01f, 1f);

    [VariableModifier(SaveModifier.SaveWithAutoSave, true, true)]
    [LocalSliderScraped(11u, "###Modules_ChunkController.Attribute_MetalSize", "Metal size", "Change the texture scale. Smaller usually looks better.", 0.01f, 1f, 0.01f)]
    public VarFloatClamp MetalSize { get; set; } = new VarFloatClamp(0.1f, 0.01f, 1f);

    [VariableModifier(SaveModifier.SaveWithAutoSave, true, true)]
    [LocalSliderScraped(12u, "###Modules_ChunkController.Attribute_HeavyArmourSize", "Heavy armour size", "Change the texture scale. Smaller usually looks better.", 0.01f, 1f, 0.01f)]
    public VarFloatClamp HeavyArmourSize { get; set; } = new VarFloatClamp(0.1f, 0.01f, 1f);

    [VariableModifier(SaveModifier.SaveWithAutoSave, true, true)]
    [LocalSliderScraped(13u, "###Modules_ChunkController.Attribute_WingSize", "Wing size", "Change the texture scale. Smaller usually looks better.", 0.01f, 1f, 0.01f)]
    public VarFloatClamp WingSize { get; set; } = new VarFloatClamp(0.1f, 0.01f, 1f);

    public CustomMapData(uint id) : base(id)
    {
    }
}
