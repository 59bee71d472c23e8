/*
 * Loads the blueprint at FileToLoad and spawns it as a construct on the player's team, in creative
 * mode and ignoring damage, then stores the result in C. The spawn point is frame position (-100,
 * 0, -100) turned into a universal position and raised, if needed, to at least 20 units above the
 * terrain. The blueprint is loaded, wrapped with spawn flags, given a position and rotation, and
 * passed to the initialiser in that order.
 */
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Terrain;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Boot.Instructions
{
    public class BootInstruction_LoadVehicle : AbstractBootInstruction
    {
        public override InstructionState Run()
        {
            var blueprintContainer = new BlueprintFile(new SeltaVel.Core.FilesAndFolders.FilesystemFileSource(FileToLoad, false), true);

            Vector3 location = new Vector3(-100, 0, -100);
            Vector3d universalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(location);
            // The 20-unit clearance is applied in universal space, after the frame-to-universal
            // conversion.
            Vector3d loadPosition = StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(
                universalPosition, 20);

            var logicFile = blueprintContainer.Load(true);
            var constructIntialisation = new Blueprint2Construct(
                logicFile, 
                SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
            {
                AssignNameToForce = true
            };
            
            
            var positioning = new BlueprintPositioning(loadPosition, Quaternion.identity);
            var initialiser = new BlueprintInitialisation();

            // The spawned construct is kept so later steps can reach it through C.
            C = initialiser.Run(positioning, constructIntialisation, GAME_STATE.MyTeam);
            return InstructionState.Done;
        }

        /// <summary>
        /// C is null until Run has completed.
        /// </summary>
        public MainConstruct C { get; set; }
        
        /// <summary>
        /// Run builds its file source from this path, so it is set before Run is called.
        /// </summary>
        public string FileToLoad = "";

        public BootInstruction_LoadVehicle()
        {
            
        }

    }
}
