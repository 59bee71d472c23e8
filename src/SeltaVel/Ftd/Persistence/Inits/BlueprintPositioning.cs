/*
 * Holds a target universal position and rotation and applies them either to a force's place in its
 * fleet or to a spawned construct and its subconstructs.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public class BlueprintPositioning : IBlueprintPositioning
    {
        public Vector3d UniversalPosition { get; }

        public Quaternion Rotation { get; }

        public SpawnPositioning PositioningType = SpawnPositioning.Simple;

        public BlueprintPositioning(Vector3d vector3D, Quaternion quaternion)
        {
            UniversalPosition = vector3D;
            Rotation = quaternion;
        }

        public void Run(MainConstruct construct)
        {
            // OriginOrCentre goes through StaticSaveAndLoad.MoveConstructableToPoint; the default
            // Simple places the construct's game object directly at the position.
            if (PositioningType == SpawnPositioning.OriginOrCentre)
            {
                StaticSaveAndLoad.MoveConstructableToPoint(construct, UniversalPosition, Rotation);
            }
            else
            {
                IThreadedGameObject constructObject = construct.GameObject;
                constructObject.PositionUsingUniversalPosition(UniversalPosition, Rotation);
            }

            IAllBasicsRestricted allBasics = construct.AllBasics;
            // Every subconstruct's game object is cached after the main object moves, whichever
            // branch ran.
            for (int i = 0; i < allBasics.AllSubconstructsBelowUs.Count; ++i)
            {
                SubConstruct subConstruct = allBasics.AllSubconstructsBelowUs[i];
                IThreadedGameObject subObject = subConstruct.GameObject;
                subObject.Cache();
            }
        }

        public void Run(Force force)
        {
            // The universal position is converted to the main frame's position before it is handed
            // to the force.
            force.SetPositionInFleetViaGlobalPosition(PlanetList.MainFrame.UniversalPositionToFramePosition(UniversalPosition), Rotation);
        }
    }
}
