// Replacement for the framework's ObjectDefinition, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Modding
{
	/// <summary>
	/// A sub-object a mod adds: a mesh with a material, made into a game object where a block needs
	/// it.
	/// </summary>
	public class ObjectDefinition : ModComponentAbstract
	{
		public LocalStringScraped DisplayName { get; set; } = new LocalStringScraped("");

		public ReferenceToComponentId MeshReference { get; set; } = new ReferenceToComponentId();

		public ReferenceToComponentId MaterialReference { get; set; } = new ReferenceToComponentId();

		/// <summary>
		/// Makes the object: a game object with the definition's mesh and material (a blank one when it
		/// has none). When a list of meshes to paint is given, the mesh is added to it.
		/// </summary>
		public GameObject CreateObject(List<Mesh> meshesToPaint)
		{
			GameObject gameObject = new GameObject(ComponentId == null ? "Object" : ComponentId.Name);
			AssetHolder assets = Configured.i;
			if (assets == null)
			{
				return gameObject;
			}
			bool found;
			MeshDefinition meshDefinition = assets.Meshes.Find(MeshReference, out found);
			Mesh mesh = found && meshDefinition.SafeMesh != null && meshDefinition.SafeMesh.HasMesh ? meshDefinition.SafeMesh.GetMesh() : null;
			if (mesh != null)
			{
				gameObject.AddComponent<MeshFilter>().mesh = mesh;
				if (meshesToPaint != null)
				{
					meshesToPaint.Add(mesh);
				}
			}
			MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
			MaterialDefinition materialDefinition = assets.Materials.Find(MaterialReference, out found);
			// A material that is not in the tree (missing art) is a blank placeholder.
			renderer.material = found && materialDefinition.Material != null ? materialDefinition.Material : new Material((Shader)null);
			return gameObject;
		}
	}
}
