/*
 * Mounts three dial gauges on a decorative block and keeps their settings, paint and cleanup in
 * step with it. When the block starts, it spawns three gauge copies as carried objects on the
 * construct and hands each one its own GaugeData. It records the gauge body meshes for block
 * painting and keeps the needle meshes apart so they get a contrasting colour. GaugeData holds the
 * persisted per-gauge settings: what to show, whether to flip the needle, and the value range. Its
 * Load and SetDisplayType both force that range back to the defaults for the chosen display type.
 */
using System;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Decorative.Display
{
    /// <summary>
    /// Slot mapping is fixed throughout: Data1 drives the middle gauge, Data2 the left and Data3
    /// the right. The tooltip and the configuration window both list them in the order left,
    /// middle, right.
    /// </summary>
    public class DisplayPanel : Block
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;        

        /// <summary>
        /// The id passed to each GaugeData (1, 2, 3) goes to the PrototypeSystem base, so each slot
        /// keeps a distinct id.
        /// </summary>
        public GaugeData Data1 { get; set; } = new GaugeData(1u);

        public GaugeData Data2 { get; set; } = new GaugeData(2u);

        public GaugeData Data3 { get; set; } = new GaugeData(3u);

        /// <summary>
        /// The gauge body meshes are filled in by BlockStart and also added to the paint list.
        /// </summary>
        private UnityEngine.Mesh m_One;

        private UnityEngine.Mesh m_Two;

        private UnityEngine.Mesh m_Three;

        /// <summary>
        /// The needle meshes are painted only by ReapplyColorForMovingParts, so they can contrast
        /// with the body colour.
        /// </summary>
        private UnityEngine.Mesh m_NeedleOne;

        private UnityEngine.Mesh m_NeedleTwo;

        private UnityEngine.Mesh m_NeedleThree;

        private Gauge gauge1;

        private Gauge gauge2;

        private Gauge gauge3;

        /// <summary>
        /// These are the two needle colours; ReapplyColorForMovingParts replaces their alpha with
        /// the block colour's alpha before use.
        /// </summary>
        private static readonly Color WHITE = new Color(1f, 1f, 1f, 0.99f);

        private static readonly Color BLACK = new Color(0f, 0f, 0f, 0.99f);

        static DisplayPanel()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Decor_Display_DisplayPanel");            
        }

        public override void BlockStart()
        {
            base.BlockStart();
            // All three gauges share the block's position and rotation and are tilted -40 degrees
            // about X. The offsets place the middle gauge at (0, 0, -0.2) and the side gauges 0.25
            // to either side, raised 0.2 and set back 0.05.
            CarriedObjectReference middleGauge = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject<CarriedObjectReference>(new CarriedObjectReference(this, R_Blocks.Gauge.InstantiateACopy(base.GameWorldPosition, base.GameWorldRotation, new Vector3(0f, 0f, -0.2f), Quaternion.Euler(-40f, 0f, 0f)).gameObject, base.LocalPosition, base.LocalRotation, LevelOfDetail.AllyConstructLow));
            CarriedObjectReference leftGauge = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject<CarriedObjectReference>(new CarriedObjectReference(this, R_Blocks.Gauge.InstantiateACopy(base.GameWorldPosition, base.GameWorldRotation, new Vector3(-0.25f, 0.2f, 0.05f), Quaternion.Euler(-40f, 0f, 0f)).gameObject, base.LocalPosition, base.LocalRotation, LevelOfDetail.AllyConstructLow));
            CarriedObjectReference rightGauge = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject<CarriedObjectReference>(new CarriedObjectReference(this, R_Blocks.Gauge.InstantiateACopy(base.GameWorldPosition, base.GameWorldRotation, new Vector3(0.25f, 0.2f, 0.05f), Quaternion.Euler(-40f, 0f, 0f)).gameObject, base.LocalPosition, base.LocalRotation, LevelOfDetail.AllyConstructLow));

            middleGauge.SetMaterialOnAllLevels(item.MaterialReference, 5);
            leftGauge.SetMaterialOnAllLevels(item.MaterialReference, 5);
            rightGauge.SetMaterialOnAllLevels(item.MaterialReference, 5);

            // Each gauge is handed the construct and the same GaugeData instance that the
            // configuration window edits.
            gauge1 = middleGauge.ObjectItself.GetComponent<Gauge>();
            gauge1.Initialise(this.MainConstruct, Data1);
            gauge2 = leftGauge.ObjectItself.GetComponent<Gauge>();
            gauge2.Initialise(this.MainConstruct, Data2);
            gauge3 = rightGauge.ObjectItself.GetComponent<Gauge>();
            gauge3.Initialise(this.MainConstruct, Data3);

            // In Unity, reading MeshFilter.mesh gives that filter its own mesh instance, which is
            // why PrepForDelete destroys these meshes explicitly.
            m_One = middleGauge.ObjectItself.GetComponent<MeshFilter>().mesh;
            m_Two = leftGauge.ObjectItself.GetComponent<MeshFilter>().mesh;
            m_Three = rightGauge.ObjectItself.GetComponent<MeshFilter>().mesh;

            m_NeedleOne = gauge1.pointer.GetComponent<MeshFilter>().mesh;
            m_NeedleTwo = gauge2.pointer.GetComponent<MeshFilter>().mesh;
            m_NeedleThree = gauge3.pointer.GetComponent<MeshFilter>().mesh;

            // Only the body meshes join the block's paint list; the needles are left out so block
            // painting does not recolour them.
            if (null != m_One) m_AllMeshesToPaint.Add(m_One);
            if (null != m_Two) m_AllMeshesToPaint.Add(m_Two);
            if (null != m_Three) m_AllMeshesToPaint.Add(m_Three);
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.Add(new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Display Panel"), _locFile.Get("SpecialDescription", "Show some useful info about the vehicle")), SeltaVel.Ui.Tips.Position.Top);
            tip.InfoOnly = false;
            // The gauges are appended left, middle, right, matching the window, not the Data1/2/3
            // numbering.
            gauge2.AppendToolTip(tip, _locFile.Get("String_Left", "Left"));
            gauge1.AppendToolTip(tip, _locFile.Get("String_Middle", "Middle"));
            gauge3.AppendToolTip(tip, _locFile.Get("String_Right", "Right"));            
        }

        public override void Secondary(Transform T)
        {
            // Each secondary interaction builds and opens a fresh configuration window bound to
            // this panel.
            new DisplayPanelUi(this).ActivateGui();
        }

        public override void PrepForDelete()
        {
            base.PrepForDelete();
            // The needle meshes are not in m_AllMeshesToPaint, so they are destroyed separately,
            // before the painted body meshes.
            UnityEngine.Object.Destroy(m_NeedleOne);
            UnityEngine.Object.Destroy(m_NeedleTwo);
            UnityEngine.Object.Destroy(m_NeedleThree);

            foreach (Mesh mesh in m_AllMeshesToPaint)
            {
                UnityEngine.Object.Destroy(mesh);
            }
        }

        public override void ReapplyColorForMovingParts()
        {
            base.ReapplyColorForMovingParts();
            Color color = GetColor(DontDisplayIf.Never);
            // The block colour's brightness is computed with BT.601 luma weights. Bright colours
            // get a black needle and dark ones a white needle. For example, white (1,1,1) gives
            // 1.0, which is above the threshold, so the needle is BLACK. Pure red (1,0,0) gives
            // 0.299, so the needle is WHITE.
            Color col = (0.299 * (double)color.r + 0.587 * (double)color.g + 0.114 * (double)color.b > 0.729399979114532) ? BLACK : WHITE;
            // The needle keeps the block colour's transparency rather than the fixed 0.99.
            col.a = color.a;

            if (null != m_NeedleOne) PaintMesh(m_NeedleOne, col);
            if (null != m_NeedleTwo) PaintMesh(m_NeedleTwo, col);
            if (null != m_NeedleThree) PaintMesh(m_NeedleThree, col);
        }
    }

    /// <summary>
    /// Holds the persisted settings of one gauge; the attribute ids 0, 1 and 2 identify each
    /// variable.
    /// </summary>
    public class GaugeData : PrototypeSystem
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static GaugeData()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Decor_Display_GaugeData");
        }

        [Variable(0u)]
        public Var<GaugeDisplayType> DisplayType { get; set; } = new Var<GaugeDisplayType>(GaugeDisplayType.GroundForwardSpeed);

        [LocalVariableScrapedAttribute(1u, "###Decor_Display_GaugeData.Attribute_FlipLeft/Right", "Flip left/right", "Should the needle rotate right when the value decreases?")]
        public VarBool Flipped { get; set; } = new VarBool(false);

        [LocalSliderScrapedAttribute(2u, "###Decor_Display_GaugeData.Attribute_Range", "Range", "Range of value to display", -1000f, 3000f, 0.1f)]
        public VarVector2PairClamp Range { get; set; } = new VarVector2PairClamp(new Vector2(0f, 20f), 0f, -1000f, 3000f);

        public GaugeData(uint uniqueId) : base(uniqueId)
        {

        }

        /// <summary>
        /// After the base class loads the saved values, the range bounds are checked against the
        /// defaults for the loaded display type.
        /// </summary>
        public override bool Load(SuperSaverBytesWithId s, SaveCriteria loadCriteria, Version version = null)
        {
            bool result = base.Load(s, loadCriteria, version);
            Vector4 minMaxDefaultMinMax = Gauge.GetMinMaxDefaultMinMax(DisplayType.Us);
            // Comparing against float.Epsilon means any difference at all counts as a mismatch.
            if (Math.Abs(Range.Min - minMaxDefaultMinMax[0]) > float.Epsilon || Math.Abs(Range.Max - minMaxDefaultMinMax[1]) > float.Epsilon)
            {
                // Only Min and Max are reset here; Lower and Upper keep their loaded values.
                Range.Min = minMaxDefaultMinMax[0];
                Range.Max = minMaxDefaultMinMax[1];
            }
            return result;
        }

        /// <summary>
        /// Stores the new type, then resets the whole range when its bounds differ from that type's
        /// defaults. GetMinMaxDefaultMinMax packs min, max, lower and upper into x, y, z and w.
        /// </summary>
        public void SetDisplayType(GaugeDisplayType val)
        {
            DisplayType.Us = val;
            Vector4 minMaxDefaultMinMax = Gauge.GetMinMaxDefaultMinMax(val);
            if (Math.Abs(Range.Min - minMaxDefaultMinMax[0]) > float.Epsilon || Math.Abs(Range.Max - minMaxDefaultMinMax[1]) > float.Epsilon)
            {
                Range.Min = minMaxDefaultMinMax[0];
                Range.Max = minMaxDefaultMinMax[1];
                Range.Lower = minMaxDefaultMinMax[2];
                Range.Upper = minMaxDefaultMinMax[3];
            }
        }

        /// <summary>
        /// True only for Pitch, Roll and Yaw.
        /// </summary>
        public bool IsAngleDisplay
        {
            get
            {
                return this.DisplayType.Us == GaugeDisplayType.Pitch || this.DisplayType.Us == GaugeDisplayType.Roll || this.DisplayType.Us == GaugeDisplayType.Yaw;
            }
        }
    }
}
