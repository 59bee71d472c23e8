/*
 * Holds values describing the chosen projectile, which the avoidance module writes on each run
 * before calling Evaluate. It also holds three equations over those values, whose results are
 * routed to control axes. The short property names are the names the equations refer to, as the
 * default first-axis expression shows by using d. Each equation is paired with an AxisTargetter
 * that the module attaches to the platform.
 */
namespace SeltaVel.Ai.Modules.Additional.Avoidance
{
    using SeltaVel.Common.ChalkBoards;
    using SeltaVel.Core.Widgets;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Localisation.Widgets;

    public class AvoidanceActionChalkBoard : ChalkBoard
    {
        /// <summary>
        /// The localisation file is looked up once by key and shared by all instances.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("AI_Modules_Additional_AvoidanceActionChalkBoard");

        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_Distance",
            "Distance of the highest priority missile from the platform in meters", 1)]
        public float d { get; set; }

        /// <summary>
        /// Copied from the winning priority score and narrowed to float.
        /// </summary>
        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_Priority",
            "Priority of the highest priority missile (as determined by the priority calculations)", 1)]
        public float p { get; set; }

        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_Velocity",
            "Velocity of the highest priority missile in meters/second", 1)]
        public float v { get; set; }

        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_Altitude",
            "Altitude of the highest priority missile in meters", 1)]
        public float a { get; set; }

        /// <summary>
        /// Positive when the missile is above the platform's centre of mass.
        /// </summary>
        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_RelativeAltitude",
            "Difference between the highest priority missile's altitude and the platform's CoM", 1)]
        public float r { get; set; }

        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_Bearing",
            "The highest priority missile's bearing", 1)]
        public float b { get; set; }

        /// <summary>
        /// A signed square root of a dot product rather than a speed; it is positive while the
        /// missile approaches.
        /// </summary>
        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_ClosingVelocity",
            "The highest priority missile's closing velocity", 1)]
        public float c { get; set; }

        /// <summary>
        /// When the missile is not closing, ia equals r and ib equals b.
        /// </summary>
        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_InterceptAltitude",
            "The relative altitude of the highest priority missile's point of closest approach to the platform's CoM", 1)]
        public float ia { get; set; }

        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_InterceptBearing",
            "The bearing of the highest priority missile's point of closest approach to the platform's CoM", 1)]
        public float ib { get; set; }

        /// <summary>
        /// The default expression compares d with 100. The other two axes start with empty
        /// expressions.
        /// </summary>
        [LocalVariableScrapedAttribute(10, "###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_AxisA", "Axis A",
            "Send a signal from -1 to 1 to the 'A' control axis")]
        public VarEquation ControlAxis0 { get; } = new VarEquation("If(100-d,1,0)", 100);

        [LocalVariableScrapedAttribute(11, "###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_AxisB", "Axis B",
            "Send a signal from -1 to 1 to the 'B' control axis")]
        public VarEquation ControlAxis1 { get; } = new VarEquation("", 100);

        [LocalVariableScrapedAttribute(12, "###AI_Modules_Additional_AvoidanceActionChalkBoard.Attribute_AxisC", "Axis C",
            "Send a signal from -1 to 1 to the 'C' control axis")]
        public VarEquation ControlAxis2 { get; } = new VarEquation("", 100);

        /// <summary>
        /// The module attaches each targetter to its matching equation in
        /// OnPlatformInterfaceAssigned.
        /// </summary>
        [VariableAttribute(20, "", "")]
        public AxisTargetter ControlAxis0_Target { get; } = new AxisTargetter(0);

        [VariableAttribute(21, "", "")]
        public AxisTargetter ControlAxis1_Target { get; } = new AxisTargetter(0);

        [VariableAttribute(22, "", "")]
        public AxisTargetter ControlAxis2_Target { get; } = new AxisTargetter(0);
    }
}
