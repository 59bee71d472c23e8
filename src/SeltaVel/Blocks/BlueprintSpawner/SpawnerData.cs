/*
 * Holds a vehicle spawner block's settings and runtime state as typed variable properties on a
 * PrototypeSystem. Each property's attribute carries its own index from 0 to 9, a localisation
 * key, and a default label and tooltip; slider attributes also carry a range and step. SpawnerUi
 * binds its controls to these properties by name and reads SpawnFromBuiltInSelection and
 * DefaultSpawnName to check whether the blueprint exists.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Widgets;
using SeltaVel.Blocks.SubvehicleSpawning;

namespace SeltaVel.Blocks.BlueprintSpawner
{
    public class SpawnerData : PrototypeSystem
    {
        public SpawnerData(uint uniqueId) : base(uniqueId)
        {
        }
        
        /// <summary>
        /// Shared localisation file; every attribute key below starts with its name.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Misc_VehicleSpawner_Data");

        /// <summary>
        /// The slider runs from 0 to 600 seconds in steps of 1, matching the clamp's last two
        /// bounds.
        /// </summary>
        [LocalSliderScraped(0U, "###Misc_VehicleSpawner_Data.Attribute_MinimumHoldTime", "Minimum hold time {0}s", "Hold before this time is up", 0f, 600f, 1f)]
        public VarFloatClamp MaxHoldTime { get; set; } = new VarFloatClamp(0f, 0f, 600f, NoLimitMode.None);

        /// <summary>
        /// A fraction from 0 to 1 in steps of 0.01; SpawnerUi multiplies it by 100 for display, so
        /// 0.25 shows as 25%.
        /// </summary>
        [LocalSliderScraped(1U, "###Misc_VehicleSpawner_Data.Attribute_Hold", "Hold until at least {0}% complete", "Hold if the spawned vehicle has less health than this", 0f, 1f, 0.01f)]
        public VarFloatClamp HoldUntilCompleteFraction { get; set; } = new VarFloatClamp(0f, 0f, 1f, NoLimitMode.None);
        
        [LocalVariableScraped(2U, "###Misc_VehicleSpawner_Data.Attribute_UseBuilt", "Use <i>built in</i> blueprint", "Select this toggle if you want to spawn a built in blueprint rather than one of your own.")]
        public Var<bool> SpawnFromBuiltInSelection { get; set; } = new Var<bool>(false);

        /// <summary>
        /// Both counts are limited to 1 to 10 by their sliders and start at 5.
        /// </summary>
        [LocalIntSliderScraped(3U, "###Misc_VehicleSpawner_Data.Attribute_MaxLifetimeSpawns", "Max lifetime spawns", "This is useful to stop a built in enemy ship replicating forever", 1, 10, 1)]
        public VarIntClamp MaxNumberOfBlueprintsToSpawnInLifeTime { get; set; } = new VarIntClamp(5, 1, 10, NoLimitMode.None);

        [LocalIntSliderScraped(4U, "###Misc_VehicleSpawner_Data.Attribute_Spawns", "Spawns to preserve", "Set a limit on the number of constructables that this spawner will keep in existence and in play", 1, 10, 1)]
        public VarIntClamp MaxNumberOfBlueprintsToPreserve { get; set; } = new VarIntClamp(5, 1, 10, NoLimitMode.None);

        [LocalSliderScraped(5U, "###Misc_VehicleSpawner_Data.Attribute_SpawnPointDistance", "Spawn point distance {0}m", "Place an origin block on the blueprint to be spawned to help spawn it in accurately", 1f, 100f, 1f)]
        public VarFloatClamp SpawnPointDistance { get; set; } = new VarFloatClamp(10f, 1f, 100f, NoLimitMode.None);
        
        /// <summary>
        /// A folder-relative name using '/' separators. It is looked up under the built-in or the
        /// player blueprint folder, depending on SpawnFromBuiltInSelection.
        /// </summary>
        [LocalVariableScraped(6U, "###Misc_VehicleSpawner_Data.Attribute_AcbSpawningBlueprint", "ACB spawning blueprint name", "Use '/' to represent a folder, i.e. \"MyPlanes/MyPlane\"")]
        public VarFile DefaultSpawnName { get; set; } = new VarFile("", 500);
        
        /// <summary>
        /// Indexes 7 to 9 have empty labels and tooltips, so they declare no player-facing text.
        /// </summary>
        [VariableAttribute(7U, "", "")]
        public Var<int> LifetimeSpawnCounter { get; set; } = new Var<int>(0);

        [VariableModifier(SaveModifier.None, false, true)]
        [VariableAttribute(8U, "", "")]
        public Var<int> MultiplayerRequestIdToLookOutFor { get; set; } = new Var<int>(-1);
        
        [VariableModifier(SaveModifier.None, false, true)]
        [VariableAttribute(9U, "", "")]
        public VarForceId HeldForce { get; set; } = new VarForceId(-1);
    }
}
