using System.Collections.Generic;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Game.Pools
{
	/// <summary>
	/// A shell look added beyond the built-in projectile meshes: the mesh and material a projectile
	/// takes when its mesh type number is not one of enumProjectileMeshType's named values.
	/// </summary>
	public class CustomShellModel
	{
		private static readonly Dictionary<int, CustomShellModel> _models = new Dictionary<int, CustomShellModel>();

		public MeshDefinition MeshDef;

		public Modding.Types.MaterialDefinition MaterialDef;

		/// <summary>Makes the model the look of projectiles with this mesh type number.</summary>
		public static void Add(int meshType, CustomShellModel model)
		{
			_models[meshType] = model;
		}

		/// <summary>The model for this mesh type number, or null when none was added.</summary>
		public static CustomShellModel GetCustomShellModel(int meshType)
		{
			CustomShellModel model;
			return _models.TryGetValue(meshType, out model) ? model : null;
		}
	}
}
