/*
 * Adapts a construct's chunk data to the mesh maker's renderable interface. Local position and
 * rotation come straight from the chunk data, and world-space values are converted through the
 * construct each time they are read. Entering and leaving the mesh maker are forwarded to the
 * chunk data.
 */
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Constructs.Blocks.Parts;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
    public class MeshMakerPart : IRenderableInMeshMaker
    {
        private readonly AllConstruct _construct;
        private readonly BlockChunkStuff _chunkStuff;
        public bool IsNotDeleted { get; set; } = true;
        

        public MeshMakerPart(AllConstruct construct, BlockChunkStuff chunkStuff)
        {
            _construct = construct;
            _chunkStuff = chunkStuff;
        }

        public Vector3 GameWorldPosition
        {
            // Computed on every access rather than stored, so it follows the construct as it
            // moves.
            get { return _construct.SafeLocalToGlobal(_chunkStuff.CMPos); }
        }

        public Quaternion GameWorldRotation
        {
            get { return _construct.SafeLocalRotationToGlobalRotation(_chunkStuff.CMRot); }
        }

        public void NoLongerInMeshMaker()
        {
            _chunkStuff.NoLongerInMeshMaker();
        }

        public void InMeshMaker()
        {
            _chunkStuff.InMeshMaker();
        }

        Vector3 IRenderableInMeshMaker.LocalPosition
        {
            get { return _chunkStuff.CMPos; }
        }


        Quaternion IRenderableInMeshMaker.LocalRotation
        {
            get { return _chunkStuff.CMRot; }
        }
    }
}
