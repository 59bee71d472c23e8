/*
 * Holds the stored settings of a mannequin block: an integer index and a set of Euler angles for
 * each of sixteen body parts, then an animation time, an offset on three axes and a size. Every
 * setting is a Var-wrapped property tagged with a numbered attribute, and the numbers run from 0
 * to 36 in declaration order without gaps. The index attributes carry empty strings, while the
 * angle and slider attributes carry a localisation key and two English texts. MannequinUi binds
 * the five slider properties by their property names and reads the angle properties through its
 * focus's Data.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

namespace SeltaVel.Blocks.Decorative
{
    /// <summary>
    /// Adds no behaviour to PrototypeSystem. All state comes from the property initialisers below,
    /// so a new instance starts with every index at 0, every angle at Vector3.zero, rotation time
    /// and offsets at 0 and size at 1.
    /// </summary>
    public class MannequinData : PrototypeSystem
    {
        /// <summary>
        /// Index and angle properties alternate in pairs. Each body part takes an even attribute
        /// number for its index and the next odd number for its angles, so the sixteen parts fill
        /// numbers 0 to 31.
        /// </summary>
        [Variable(0, "", "")]
        public Var<int> FootRightIndex { get; set; } = new Var<int>(0);

        /// <summary>
        /// Each angle attribute follows the key pattern
        /// Decor_Mannequin.Attribute_&lt;Part&gt;EulerAngles, paired with an English name and a
        /// one-line description of the same part.
        /// </summary>
        [LocalVariableScraped(1, "###Decor_Mannequin.Attribute_RightFootEulerAngles", "Right foot Euler angles", "The orientation of the right foot")]
        public VarEulerAngles FootRightAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(2, "", "")]
        public Var<int> FootLeftIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(3, "###Decor_Mannequin.Attribute_LeftFootEulerAngles", "Left foot Euler angles", "The orientation of the left foot")]
        public VarEulerAngles FootLeftAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(4, "", "")]
        public Var<int> LegLowerRightIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(5, "###Decor_Mannequin.Attribute_RightLowerLegEulerAngles", "Right lower leg Euler angles", "The orientation of the right lower leg")]
        public VarEulerAngles LegLowerRightAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(6, "", "")]
        public Var<int> LegLowerLeftIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(7, "###Decor_Mannequin.Attribute_LeftLowerLegEulerAngles", "Left lower leg Euler angles", "The orientation of the left lower leg")]
        public VarEulerAngles LegLowerLeftAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(8, "", "")]
        public Var<int> LegUpperRightIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(9, "###Decor_Mannequin.Attribute_RightUpperLegEulerAngles", "Right upper leg Euler angles", "The orientation of the right upper leg")]
        public VarEulerAngles LegUpperRightAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(10, "", "")]
        public Var<int> LegUpperLeftIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(11, "###Decor_Mannequin.Attribute_LeftUpperLegEulerAngles", "Left upper leg Euler angles", "The orientation of the left upper leg")]
        public VarEulerAngles LegUpperLeftAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(12, "", "")]
        public Var<int> HandRightIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(13, "###Decor_Mannequin.Attribute_RightHandEulerAngles", "Right hand Euler angles", "The orientation of the right hand")]
        public VarEulerAngles HandRightAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(14, "", "")]
        public Var<int> HandLeftIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(15, "###Decor_Mannequin.Attribute_LeftHandEulerAngles", "Left hand Euler angles", "The orientation of the left hand")]
        public VarEulerAngles HandLeftAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(16, "", "")]
        public Var<int> ArmLowerRightIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(17, "###Decor_Mannequin.Attribute_RightLowerArmEulerAngles", "Right lower arm Euler angles", "The orientation of the right lower arm")]
        public VarEulerAngles ArmLowerRightAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(18, "", "")]
        public Var<int> ArmLowerLeftIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(19, "###Decor_Mannequin.Attribute_LeftLowerArmEulerAngles", "Left lower arm Euler angles", "The orientation of the left lower arm")]
        public VarEulerAngles ArmLowerLeftAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(20, "", "")]
        public Var<int> ArmUpperRightIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(21, "###Decor_Mannequin.Attribute_RightUpperArmEulerAngles", "Right upper arm Euler angles", "The orientation of the right upper arm")]
        public VarEulerAngles ArmUpperRightAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(22, "", "")]
        public Var<int> ArmUpperLeftIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(23, "###Decor_Mannequin.Attribute_LeftUpperArmEulerAngles", "Left upper arm Euler angles", "The orientation of the left upper arm")]
        public VarEulerAngles ArmUpperLeftAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(24, "", "")]
        public Var<int> TorsoUpperIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(25, "###Decor_Mannequin.Attribute_UpperTorsoEulerAngles", "Upper torso Euler angles", "The orientation of the upper torso")]
        public VarEulerAngles TorsoUpperAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(26, "", "")]
        public Var<int> TorsoLowerIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(27, "###Decor_Mannequin.Attribute_UpperTorsoEulerAngles2", "Upper torso Euler angles", "The orientation of the upper torso")]
        public VarEulerAngles TorsoLowerAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(28, "", "")]
        public Var<int> NeckIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(29, "###Decor_Mannequin.Attribute_NeckEulerAngles", "Neck Euler angles", "The orientation of the neck")]
        public VarEulerAngles NeckAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        [Variable(30, "", "")]
        public Var<int> HeadIndex { get; set; } = new Var<int>(0);

        [LocalVariableScraped(31, "###Decor_Mannequin.Attribute_HeadEulerAngles", "Head Euler angles", "The orientation of the head")]
        public VarEulerAngles HeadAngles { get; set; } = new VarEulerAngles(Vector3.zero);

        /// <summary>
        /// Sliders begin at number 32, right after the last body-part pair. The three trailing
        /// numbers are a range of 0 to 60 and a step of 0.1. That range repeats the 0 and 60 passed
        /// to VarFloatClamp after its starting value, so the attribute and the variable must be
        /// changed together.
        /// </summary>
        [LocalSliderScraped(32, "###Decor_Mannequin.Attribute_RotationTime", "Rotation time", "The time it takes to rotate to a new angle", 0f, 60f, 0.1f)]
        public VarFloatClamp RotationTime { get; set; } = new VarFloatClamp(0f, 0f, 60f);

        /// <summary>
        /// The three offsets share a symmetric range of -1.5 to 1.5 with a finer 0.01 step, and
        /// each starts at 0, the centre of that range.
        /// </summary>
        [LocalSliderScraped(33, "###Decor_Mannequin.Attribute_XOffset", "X offset", "The offset of the mannequin in the x direction", -1.5f, 1.5f, 0.01f)]
        public VarFloatClamp XOffset { get; set; } = new VarFloatClamp(0f, -1.5f, 1.5f);

        [LocalSliderScraped(34, "###Decor_Mannequin.Attribute_YOffset", "Y offset", "The offset of the mannequin in the y direction", -1.5f, 1.5f, 0.01f)]
        public VarFloatClamp YOffset { get; set; } = new VarFloatClamp(0f, -1.5f, 1.5f);

        [LocalSliderScraped(35, "###Decor_Mannequin.Attribute_ZOffset", "Z offset", "The offset of the mannequin in the z direction", -1.5f, 1.5f, 0.01f)]
        public VarFloatClamp ZOffset { get; set; } = new VarFloatClamp(0f, -1.5f, 1.5f);

        /// <summary>
        /// Size is the only slider that does not start at 0. It starts at 1, the bottom of its 1 to
        /// 3 range, so the relative size can grow up to threefold but cannot go below 1.
        /// </summary>
        [LocalSliderScraped(36, "###Decor_Mannequin.Attribute_Size", "Size", "The relative size of the mannequin", 1f, 3f, 0.01f)]
        public VarFloatClamp Size { get; set; } = new VarFloatClamp(1f, 1f, 3f);

        /// <summary>
        /// Only forwards uniqueId to PrototypeSystem. The property initialisers run before the base
        /// constructor, so every Var already exists once construction finishes.
        /// </summary>
        public MannequinData(uint uniqueId) : base(uniqueId)
        {
        }
    }
}
