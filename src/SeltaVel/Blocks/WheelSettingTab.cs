/*
 * Builds the wheel configuration screen and defines the set of spring, damper, friction and
 * placement values that its sliders edit. Build adds one slider per wheel value and looks each one
 * up by a property name string; a steering slider is added only when the focused wheel is a
 * TurnWheel. Two buttons copy the focused wheel's values with CopyPaster and paste them into the
 * construct's other drive wheels, either on the same vehicle side or on all of them. WheelSet
 * holds those values as clamped floats whose limits match their slider ranges.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Tips;
using System.Linq;

namespace SeltaVel.Blocks
{

    /// <summary>
    /// WHEEL SETTING TAB
    /// Adjusts the settings of the wheel blocks.
    /// </summary>
    public class WheelSettingTab : SuperScreen<DriveWheel>
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        static WheelSettingTab()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Wheels_WheelSettingTab");
        }
        public WheelSettingTab(ConsoleWindow window, DriveWheel focus) : base(window, focus)
        {
        }

        public override Content Name => new Content(_locFile.Get("WindowTitle", "Wheel configuration"), new ToolTip(_locFile.Get("WindowTitle_Tip", "Adjust the specifics of the wheel"), 200));

        public override void Build()
        {
            base.Build();

            ScreenSegmentStandard standard = base.CreateStandardSegment();


#pragma warning disable 168, 219
            TurnWheel turn = _focus as TurnWheel;

            if (turn != null)
            {
                standard.AddInterpretter(Quick.Slider(turn.TheTurnWheelData, I => "MaxSteeringAngle", null));
            }

            // Each string is matched by name to a property of the wheel data, so renaming a
            // WheelSet property without changing the string here breaks that slider.
            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "SpringLength", null));
            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "SpringMaximumForce", null));
            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "DamperUnitBumpForce", null));
            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "DamperUnitReboundForce", null));

            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "ForwardFriction", null));
            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "SideFriction", null));
            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "RenderSuspension", null));

            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "AxelOffset", null));
            standard.AddInterpretter(Quick.Slider(_focus.TheWheelData, I => "SolidExtensionLength", null));

            ScreenSegmentTable table = base.CreateTableSegment(3, 2);

            table.AddInterpretter(new SubjectiveButton<DriveWheel>(_focus, _locFile.Get("Button_CopyToSameSide", "Copy to wheels on the same side").m(), new ToolTip(_locFile.Get("Button_CopyToSameSide_Tip", "Copy these wheel settings to all wheels on the same side of the vehicle"), 200).m(), null, I =>
            {
                // Copy takes one snapshot before the loop, and Paste then applies it to each
                // matching wheel; the focused wheel is in the store too, so it gets its own values
                // pasted back.
                CopyPaster.Copy(_focus.TheWheelData);
                if (turn != null) CopyPaster.Copy(turn.TheTurnWheelData);

                foreach (DriveWheel wheel in _focus.MainConstruct.iBlockTypeStorage.DriveWheelStore.Blocks)
                {
                    // Only wheels whose controller reports the same VehicleSide as the focused
                    // wheel receive the paste; a wheel on the other side keeps its own settings.
                    if (wheel.Controller.VehicleSide == _focus.Controller.VehicleSide)
                    {
                        CopyPaster.Paste(wheel.TheWheelData);
                        // Steering data is pasted only into wheels that are TurnWheels; plain
                        // drive wheels get only the shared wheel data.
                        if (wheel is TurnWheel otherTurn) CopyPaster.Paste(otherTurn.TheTurnWheelData);
                    }
                }
            }));

            table.AddInterpretter(new SubjectiveButton<DriveWheel>(_focus, _locFile.Get("Button_CopyToAllWheels", "Copy to all wheels").m(), new ToolTip(_locFile.Get("Button_CopyToAllWheels_Tip", "Copy these wheel settings to all wheels in the vehicle"), 200).m(), null, I =>
            {
                CopyPaster.Copy(_focus.TheWheelData);
                if (turn != null) CopyPaster.Copy(turn.TheTurnWheelData);

                // Same as the button above, but with no side check, so every drive wheel in the
                // construct's store receives the pasted values.
                foreach (DriveWheel wheel in _focus.MainConstruct.iBlockTypeStorage.DriveWheelStore.Blocks)
                {
                    CopyPaster.Paste(wheel.TheWheelData);
                    if (wheel is TurnWheel otherTurn) CopyPaster.Paste(otherTurn.TheTurnWheelData);
                }
            }));
            // Adds space between the copy buttons and the spring explanation text below them.
            base.CreateSpace();

            ScreenSegmentStandard extra = base.CreateStandardSegment();
            extra.SpaceBelow = 20;
            extra.AddInterpretter(StringDisplay.Quick(_locFile.Get("Segment_SpringExplanation", "Spring force of 10 means when all suspensions are fully compressed the sum of their force is the same as the vehicle's weight.\nAt 20 force when all springs are fully compressed the sum of their force is double the vehicle's weight, at 50% compression equal to the vehicle's weight.")));

#pragma warning restore 168, 219
        }
    }



    /// <summary>
    /// WHEEL SET
    /// Parameters for cosmetic positioning and spring parameters that the player can set.
    /// </summary>
    public class WheelSet : PrototypeSystem
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        static WheelSet()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Wheels_Settings");
        }

        /// <summary>
        /// Each VarFloatClamp takes a default, a minimum and a maximum matching the slider
        /// attribute; for example, spring force starts at 20 and is held within 0–50, and the
        /// slider moves in steps of 0.1.
        /// </summary>
        [SeltaVel.Localisation.Widgets.LocalSliderScraped(0, "###Wheels_Settings.Attribute_MaxSpringForce", "Max spring force {0}", "The maximum force of the springs", 0f, 50f, 0.1f)]
        public VarFloatClamp SpringMaximumForce { get; set; } = new VarFloatClamp(20, 0, 50);

        /// <summary>
        /// Rebound and bump damping share the same default of 3 and the same 0–6 range, so one can
        /// be tuned without the other.
        /// </summary>
        [SeltaVel.Localisation.Widgets.LocalSliderScraped(1, "###Wheels_Settings.Attribute_DamperReboundForce", "Damper rebound force {0}", "The maximum damper rebound", 0f, 6f, 0.1f)]
        public VarFloatClamp DamperUnitReboundForce { get; set; } = new VarFloatClamp(3, 0f, 6);

        [SeltaVel.Localisation.Widgets.LocalSliderScraped(2, "###Wheels_Settings.Attribute_DamperBumpForce", "Damper bump force {0}", "The damper bump force", 0f, 6f, 0.1f)]
        public VarFloatClamp DamperUnitBumpForce { get; set; } = new VarFloatClamp(3, 0f, 6);

        /// <summary>
        /// Spring length is in metres, from 0 to 3, with a default of 1 and a step of 0.05.
        /// </summary>
        [SeltaVel.Localisation.Widgets.LocalSliderScraped(3, "###Wheels_Settings.Attribute_SpringLength", "Spring length {0} m", "The maximum extension of the spring", 0f, 3f, 0.05f)]
        public VarFloatClamp SpringLength { get; set; } = new VarFloatClamp(1, 0f, 3f);

        /// <summary>
        /// Forward friction defaults to 1 and side friction to 0.5, both within 0–2.
        /// </summary>
        [SeltaVel.Localisation.Widgets.LocalSliderScraped(4, "###Wheels_Settings.Attribute_ForwardFriction", "Forward friction {0}", "", 0f, 2, 0.05f)]
        public VarFloatClamp ForwardFriction { get; set; } = new VarFloatClamp(1, 0f, 2f);

        [SeltaVel.Localisation.Widgets.LocalSliderScraped(5, "###Wheels_Settings.Attribute_SideFriction", "Side friction {0}", "", 0f, 2f, 0.05f)]
        public VarFloatClamp SideFriction { get; set; } = new VarFloatClamp(0.5f, 0f, 2);

        /// <summary>
        /// With a 0–1 range and a step of 1, this slider can only be 0 or 1, so it works as an
        /// on/off switch that is off by default.
        /// </summary>
        [SeltaVel.Localisation.Widgets.LocalSliderScraped(6, "###Wheels_Settings.Attribute_RenderSuspension", "Show suspension {0}", "Whether or not we should render the suspension mesh", 0f, 1, 1)]
        public VarFloatClamp RenderSuspension { get; set; } = new VarFloatClamp(0, 0, 1);

        /// <summary>
        /// This is the only value here that can go below zero: it ranges from -0.5 to 1 m, and a
        /// negative value brings the wheel closer to the vehicle instead of moving it outward.
        /// </summary>
        [SeltaVel.Localisation.Widgets.LocalSliderScraped(7, "###Wheels_Settings.Attribute_AxelOffset", "Axle length extension {0}m", "Extend the wheel away from the vehicle by this extra amount", -0.5f, 1f, 0.01f)]
        public VarFloatClamp AxelOffset { get; set; } = new VarFloatClamp(0, -0.5f, 1);

        /// <summary>
        /// A fixed extra length from 0 to 2 m that lowers the axle whatever the spring is doing; it
        /// defaults to 0.
        /// </summary>
        [SeltaVel.Localisation.Widgets.LocalSliderScraped(8, "###Wheels_Settings.Attribute_SpringMinLength", "Solid extension length {0}m", "Add a permanent bit of spring extension. Effectively this just moves the axle downwards.", 0f, 2f, 0.01f)]
        public VarFloatClamp SolidExtensionLength { get; set; } = new VarFloatClamp(0, 0, 2);


        public WheelSet(uint localId) : base(localId)
        {
        }
    }
}
