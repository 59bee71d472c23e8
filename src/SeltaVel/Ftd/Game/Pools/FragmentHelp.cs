/*
 * Draws fragment meshes on layer 26 to the main camera, one at a time or instanced in batches.
 * Both draw paths call Init first, which loads the mesh and looks up a material by a fixed id
 * once, so later calls reuse the cached pair.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Threading;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public static class FragmentHelp
	{
		private static bool _initiated = false;
		private static Mesh _mesh;
		private static Material _material;

		[MainThread("Always done in main thread")]
		public static void Init()
		{
			if (!_initiated)
			{
				_mesh = R_Pools.Fragment.Get().GetMesh();

				var materialDefinition = Configured.i.Materials.Find(new Guid("903d6efd-9fd8-4fc8-adfd-80fc0e2f7000"), out bool isFound);
				if (isFound)
				{
					_material = materialDefinition.Material;
				}

				// Set even when the material lookup fails, so the lookup is never retried.
				_initiated = true;
			}
		}

		[MainThread("Always done in main thread")]
		public static void Render(Vector3 position, Quaternion rotation)
		{
			Init();

			Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, Vector3.one);
			Graphics.DrawMesh(_mesh, matrix, _material, 26, Get.CamData.Main);
		}

		[MainThread("Always done in main thread")]
		public static void RenderAll(Matrix4x4[] matrices, int count)
		{
			Init();
			Graphics.DrawMeshInstanced(_mesh, 0, _material, matrices, count, null, UnityEngine.Rendering.ShadowCastingMode.Off, false, 26, Get.CamData.Main);
		}
	}
}
