/*
 * Adds a light fitting whose Unity light can be offset from the block by a vector set in a UI or
 * through the second parameter vector. Changes to MovingLightData run ChangePosition, which moves
 * the light and opens a one-second window. While the block belongs to a construct, a late-update
 * hook draws three cyan circles around the light during that window. MovingLightUI extends the
 * base light UI with three sliders for the offset.
 */
using System;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles.Interpretters;
using System.Xml.Serialization;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using static SeltaVel.Ui.Consoles.Raw.ConsoleTemplates.Numbers;
using static SeltaVel.Ui.Consoles.Raw.ConsoleTemplates.Vectors;
using System.Runtime.CompilerServices;
using static SeltaVel.Ui.Consoles.Getters.M;
using static SeltaVel.Ui.Consoles.Raw.ConsoleTemplates;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using SeltaVel.Core.Serialisation;
using System.Security.Cryptography.X509Certificates;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Modding.Containers;
using System.Diagnostics.CodeAnalysis;
using SeltaVel.Constructs.Blocks.Parts;
using UnityEngine;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles.Raw;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Common.ChunkCreators.Chunks;
using UnityEngine.UI;
using item = SeltaVel.Ftd.Game.Pools.SingleBlockDamage;
using SeltaVel.Ftd.Game.Pools;
using M = SeltaVel.Ui.Consoles.Getters.M;
using Averager = System.Double;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Blocks.Decorative
{
    public class MovingLight : LightFitting
    {
        /// <summary>
        /// Prototype id 2; the offset is in block space, before the block's rotation is applied.
        /// </summary>
        public MovingLightData LightPosition { get; set; } = new MovingLightData(2);

        /// <summary>
        /// The block's position in the construct plus the offset turned by the block's rotation, so
        /// offset (1, 0, 0) on a block at (2, 0, 0) turned 90 degrees about y lands at (2, 0, -1).
        /// </summary>
        private Vector3 CurrentLightPosition => new Vector3((float)LocalPosition.x, (float)LocalPosition.y, (float)LocalPosition.z) + LocalRotation * LightPosition.Positioning.Us;

        /// <summary>
        /// Time.time until which the marker circles are drawn; 0 means no window has been opened
        /// yet.
        /// </summary>
        float _displayLightEndTime = 0f;
        private const float DISPLAY_LIGHT_DURATION = 1f;
        public static ILocFile _locFile;
        static MovingLight()
        {
            _locFile = Localisation.Loc.GetFile("Decor_MovingLight");
        }

        public override void BlockStart()
        {
            base.BlockStart();
            LightPosition.SetChangeAction(ChangePosition);
        }

        public void DisplayLight()
        {
            // The marker centre is the offset converted from block space to world space, with
            // three circles of radius 1, one facing each world axis.
            Vector3 globalLightPos = LocalPointToGlobalPoint(LightPosition.Positioning.Us);
            Core.Drawing.VectorLines.i.Current.Circle(globalLightPos, 1, Color.cyan, Vector3.up);
            Core.Drawing.VectorLines.i.Current.Circle(globalLightPos, 1, Color.cyan, Vector3.forward);
            Core.Drawing.VectorLines.i.Current.Circle(globalLightPos, 1, Color.cyan, Vector3.right);
        }

        public void DisplayLightIfNecessary()
        {
            // Called every late update, it draws only within one second of the last position
            // change.
            if (Time.time < _displayLightEndTime)
            {
                DisplayLight();
            }
        }

        protected void ChangePosition()
        {
            // Outside the game state nothing moves and no marker window opens.
            if (Core.Constants.Get.IsInGame)
            {
                m_UnityLight.transform.localPosition = CurrentLightPosition;
                // A change at Time.time 12.0 keeps the marker until 13.0, and each further change
                // pushes the end out again.
                _displayLightEndTime = Time.time + DISPLAY_LIGHT_DURATION;
            }
        }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            if (change.IsAvailableToConstruct)
            {
                // Ties the marker drawing to the construct's late update; the matching unregister
                // on loss stops the calls for a lost block.
                GetConstructable().SchedulerRestricted.RegisterForLateUpdate(DisplayLightIfNecessary);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                GetConstructable().SchedulerRestricted.UnregisterForLateUpdate(DisplayLightIfNecessary);
            }
        }

        public override void SetParameters2(Vector4 parameters2)
        {
            base.SetParameters2(parameters2);
            // Only y, z and w carry the offset, and x is left to the base class before
            // ApplyParameters runs.
            LightPosition.Positioning.Us = new Vector3(parameters2.y, parameters2.z, parameters2.w);
            ApplyParameters();
        }
        public override void Secondary(Transform T)
        {
            new MovingLightUI(this).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByTouchingTransform);
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.Add(Position.MiddleInformation, _locFile.Get("ToolTip", "This light can be moved using the <<Q>> ineraction menu"));
        }
    }

    public class MovingLightData : PrototypeSystem
    {
        [LocalVariableScrapedAttribute(0, "###Decor_MovingLight.Attribute_Positioning", "Positioning", "The positioning of the light")]
        public VarVector3 Positioning { get; set; } = new VarVector3(Vector3.zero);
        public MovingLightData(uint uniqueId) : base(uniqueId) { }
    }

    public class MovingLightUI : LightFittingUI<MovingLight>
    {
        public static ILocFile _locFile;
        /// <summary>
        /// Localisation file for the UI's texts, loaded once.
        /// </summary>
        static MovingLightUI()
        {
            _locFile = Localisation.Loc.GetFile("Decor_MovingLightUI");
        }
        public MovingLightUI(MovingLight focus) : base(focus)
        {
        }
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow window = base.BuildInterface(suggestedName);
            // Adds 200 pixels of height to fit the header and three sliders.
            window.AddSize(new PixelSizing(200f, Dimension.Height));
            window.Screen.CreateHeader(_locFile.Get("WindowTitle", "Position settings"), new ToolTip(_locFile.Get("WindowTitle_Tip", "Configure the light position"), 200f), 0);
            var segment = window.Screen.CreateStandardSegment(0);
            // Each slider spans -10 to 10 in steps of 0.05 from a middle of 0, and reads and
            // writes one axis of the offset.
            var leftRight = segment.AddInterpretter(Numbers.FromMiddle(_focus, -10f, 10f, 0.05f, 0f, m((MovingLight I) => I.LightPosition.Positioning.x), _locFile.Get("Bar_LeftRightPositioning", "Left right positioning {0}"), delegate (MovingLight I, float f) { I.LightPosition.Positioning.x = f; }, new ToolTip(_locFile.Get("Bar_LeftRightPositioning_Tip", "Adjust the left right positioning of the mesh"))));
            var upDown = segment.AddInterpretter(Numbers.FromMiddle(_focus, -10f, 10f, 0.05f, 0f, m(delegate (MovingLight I) { return I.LightPosition.Positioning.y; }), _locFile.Get("Bar_UpDownPositioning", "Up down positioning {0}"), delegate (MovingLight I, float f) { I.LightPosition.Positioning.y = f; }, new ToolTip(_locFile.Get("Bar_UpDownPositioning_Tip", "Adjust the up down positioning of the mesh"))));
            var forwardBackward = segment.AddInterpretter(Numbers.FromMiddle(_focus, -10f, 10f, 0.05f, 0f, m(delegate (MovingLight I) { return I.LightPosition.Positioning.z; }), _locFile.Get("Bar_ForwardBackwardPositioning", "Forward backward positioning {0}"), delegate (MovingLight I, float f) { I.LightPosition.Positioning.z = f; }, new ToolTip(_locFile.Get("Bar_ForwardBackwardPositioning_Tip", "Adjust the forward backward positioning of the mesh"))));

            // Rounding is switched off on all three text boxes so typed offsets are not forced to
            // rounded values.
            leftRight.TextBox.ForceRounding = false;
            upDown.TextBox.ForceRounding = false;
            forwardBackward.TextBox.ForceRounding = false;

            return window;
        }
    }
}
