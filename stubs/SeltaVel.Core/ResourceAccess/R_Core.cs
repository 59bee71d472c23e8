// Replacement for the framework's R_Core (the framework's own prefabs, loaded by resource path), written from its callers.
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public static class R_Core
	{
		public static readonly GameObjectLoader EmptyMeshFilterWithRenderer = new GameObjectLoader("R_Core/EmptyMeshFilterWithRenderer", typeof(MeshFilter), typeof(MeshRenderer));

		public static readonly ComponentLoader<TextCube> ForceViewBox = new ComponentLoader<TextCube>("R_Core/ForceViewBox");

		public static readonly ComponentLoader<FieldOfFireMarker> FieldOfFireMarker = new ComponentLoader<FieldOfFireMarker>("R_Core/FieldOfFireMarker");
	}
}
