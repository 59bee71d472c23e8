using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;


/// <summary>
/// The Controller button stores an ACB key word, an icon shape, a color and a name.
/// </summary>
public class AcbControllerButtonData : PrototypeSystem
{
    /// <summary>
    /// Placeholder name that UpdateName replaces with the button's default name.
    /// </summary>
    public const string UNINITIALIZED_BUTTON_NAME = "NOT INITIALIZED";

    public AcbControllerButtonData() : this(0) {}

    // This constructor is VITAL and must be present. It must specify the unique id
    public AcbControllerButtonData(uint uniqueId) : base(uniqueId) { }   

    /// <summary>
    /// The first number in each attribute is taken here to be the field's slot in saved data, so
    /// existing slots should stay as they are.
    /// </summary>
    [LocalVariableScraped(0, "###Control_ACBController.Attribute_TheName", "The name", "")]
    public VarString Name { get; set; } = new VarString(UNINITIALIZED_BUTTON_NAME, 15);

    [LocalVariableScraped(1, "###Control_ACBController.Attribute_AcbKeyword", "The ACB keyword", "")]
    public VarString KeyWord { get; set; } = new VarString("", 20);

    [LocalVariableScraped(2, "###Control_ACBController.Attribute_ShapeId", "The shape Id", "")]
    public VarIntClamp ShapeId { get; set; } = new VarIntClamp(0, 0, 1000, NoLimitMode.AlwaysNoLimit);

    [LocalVariableScraped(3, "###Control_ACBController.Attribute_Color", "The color", "")]
    public VarColor Color { get; set; } = new VarColor(UnityEngine.Color.white);
}
