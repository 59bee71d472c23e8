/*
 * Input board for scoring one projectile. The avoidance module writes Distance, Altitude,
 * ClosingVelocity and AngleFromIntercept for each warning, evaluates the board, reads Priority and
 * keeps the highest. The default expression 1/Distance favours nearer projectiles: 0.01 at 100 m
 * against 0.002 at 500 m.
 */
namespace SeltaVel.Ai.Modules.Additional.Avoidance
{
    using SeltaVel.Common.ChalkBoards;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Localisation.Widgets;

    public class AvoidancePriorityChalkBoard : ChalkBoard
    {
        public static ILocFile _locFile = Loc.GetFile("AI_Modules_Additional_AvoidancePriorityChalkBoard");

        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidancePriorityChalkBoard.Attribute_PlatformInMeters",
            "Distance from the platform in meters", 1)]
        public float Distance { get; set; }

        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidancePriorityChalkBoard.Attribute_AltitudeOf",
            "Altitude of the missile above sea level in meters", 1)]
        public float Altitude { get; set; }

        /// <summary>
        /// Positive when approaching. It is a signed square root of a dot product, not a speed in
        /// m/s.
        /// </summary>
        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidancePriorityChalkBoard.Attribute_ClosingVelocityOf",
            "The component of the missile's relative velocity that is toward the platform", 1)]
        public float ClosingVelocity { get; set; }

        /// <summary>
        /// Forced to 180 when the relative velocity is zero, and for test missiles.
        /// </summary>
        [LocalChalkboardPropertyScrapedAttribute("###AI_Modules_Additional_AvoidancePriorityChalkBoard.Attribute_AngleFromInterceptOf",
            "Angle between the missile's velocity and an intercept course with the platform's CoM", 1)]
        public float AngleFromIntercept { get; set; }

        [LocalVariableScrapedAttribute(10, "###AI_Modules_Additional_AvoidancePriorityChalkBoard.Attribute_Priority", "Priority",
            "Determines the priority. The highest priority projectile will be acted upon.")]
        public VarEquation Priority { get; } = new VarEquation("1/Distance", 100);
    }
}
