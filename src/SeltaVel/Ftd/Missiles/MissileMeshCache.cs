/*
 * Caches missile meshes by key string for the life of the process, loading each key at most once.
 * Keys that parse as a GUID are looked up among configured mesh definitions, and any other key is
 * loaded as a resource path. A key that cannot be resolved maps to a shared fallback mesh, and
 * that mapping is stored as well, so a failed key is never retried.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;

namespace SeltaVel.Ftd.Missiles
{
    public class MissileMeshCache
    {
        private static Dictionary<string, ISafeMesh> _meshes;
        private static ISafeMesh _fallbackMesh;

        static MissileMeshCache()
        {
            _meshes = new Dictionary<string, ISafeMesh>();
            _fallbackMesh = new MeshLoader("R_Missiles/missile body").Get();
        }

        /// <summary>
        /// meshPath must not be null, because a null dictionary key throws. Paths are compared
        /// exactly, so two spellings of the same path are loaded and cached separately.
        /// </summary>
        public static ISafeMesh GetMesh(string meshPath)
        {
            Guid guid;
            if (Guid.TryParse(meshPath, out guid))
            {
                return GetMesh(guid);
            }

            if (!_meshes.ContainsKey(meshPath))
            {
                MeshLoader meshloader = new MeshLoader(meshPath);
                try
                {
                    _meshes[meshPath] = meshloader.Get();
                }
                catch (Exception)
                {
                    _meshes[meshPath] = _fallbackMesh;
                }
            }

            return _meshes[meshPath];
        }

        private static ISafeMesh GetMesh(Guid meshGuid)
        {
            // Keys are stored as Guid.ToString(), the lowercase hyphenated form, so uppercase or
            // braced spellings of one GUID share a single entry.
            if (!_meshes.ContainsKey(meshGuid.ToString()))
            {
                MeshDefinition meshDefinition;
                if (Configured.i.Meshes.Find(meshGuid, out meshDefinition))
                {
                    _meshes[meshGuid.ToString()] = meshDefinition.SafeMesh;
                }
                else
                {
                    _meshes[meshGuid.ToString()] = _fallbackMesh;
                }
            }

            return _meshes[meshGuid.ToString()];
        }
    }
}
