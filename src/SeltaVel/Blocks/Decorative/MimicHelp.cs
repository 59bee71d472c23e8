/*
 * Static helpers for the mimic block. One draws editing guides around a chunk mesh. The other
 * three turn a mod component guid into an item or object definition, then read that definition's
 * mesh and material reference. TryGetItemOrObject finds the component that TryGetMesh and
 * TryGetMaterialReferenceId then inspect. The Try methods return false when nothing usable is
 * found.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Geometry;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Blocks.Decorative
{
    public static class MimicHelp
    {
        /// <summary>
        /// Chunk position and rotation are local to the construct, so they are converted to world
        /// space first. The dashed line links the block's world position to the mesh, and its dash
        /// phase advances at half the game time. The box marks the block's own unit cube, -0.5 to
        /// 0.5 on each axis.
        /// </summary>
        public static void LocateMeshContour(IAllConstructBlock C, BlockChunkStuff ChunkStuff, Vector3 GameWorldPosition, Quaternion GameWorldRotation)
        {
            Vector3 meshPosition = C.SafeLocalToGlobal(ChunkStuff.CMPos);
            Quaternion meshRotation = C.SafeLocalRotationToGlobalRotation(ChunkStuff.CMRot);
            VectorLines.i.Current.MovingDashedLine(GameWorldPosition, meshPosition, Color.magenta, 1f, 0.05f, 3f, Time.time * 0.5f);
            VectorLines.i.Current.BoxCorners(new BoundingBox(GameWorldPosition, GameWorldRotation, -0.5f, -0.5f, -0.5f, 0.5f, 0.5f, 0.5f), Color.blue, 2f, 0.1f);
            VectorLines.i.Current.DrawMesh(ChunkStuff.Mesh.GetMesh(), meshPosition, meshRotation, ChunkStuff.CMScale);
        }

        public static bool TryGetItemOrObject(System.Guid guid, out ModComponentAbstract thing)
        {
            // Items are searched before objects, so a guid present in both resolves to the item.
            var item = Configured.i.Get<ModificationComponentContainerItem>().Find(guid, out bool itemFound);
            if (itemFound)
            {
                thing = item;
                return true;
            }

            var objectDefinition = Configured.i.Objects.Find(guid, out bool objectFound);
            if (objectFound)
            {
                thing = objectDefinition;
                return true;
            }

            thing = null;
            return false;
        }

        public static bool TryGetMesh(ModComponentAbstract thing, out MeshDefinition result)
        {
            if (thing is ItemDefinition item)
            {
                result = item.GetMeshDefinition();
            }
            else if (thing is ObjectDefinition objectDefinition)
            {
                Configured.i.Meshes.Find(objectDefinition.MeshReference, out result);
            }
            else
            {
                result = null;
            }

            // A definition that is found but whose mesh is not present still returns false.
            return result != null && result.SafeMesh.HasMesh;
        }

        public static bool TryGetMaterialReferenceId(ModComponentAbstract thing, out int id)
        {
            Core.Id.ReferenceToComponentId materialRef = null;
            if (thing is ItemDefinition item)
            {
                materialRef = item.MaterialReference;
            }
            else if (thing is ObjectDefinition objectDefinition)
            {
                materialRef = objectDefinition.MaterialReference;
            }

            if (materialRef != null && materialRef.IsValidReference)
            {
                id = materialRef.Reference.RuntimeId;
                return true;
            }

            // -1 stands for no material, so callers should check the return value before using the
            // id.
            id = -1;
            return false;
        }
    }
}
