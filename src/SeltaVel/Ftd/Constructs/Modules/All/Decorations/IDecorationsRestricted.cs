/*
 * Decoration access by Vector3i position: add or edit, create, locate a mesh contour, and fetch a
 * list.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
	public interface IDecorationsRestricted : IRestrictedModuleInterface
	{
		void AddOrEditDecorations(Vector3i position);

		/// <summary>
		/// Omitting force passes false.
		/// </summary>
		Decoration NewDecoration(Vector3i position, bool force = false);

		void LocateMeshContour(Vector3i localPosition, bool includeBlock);

		/// <summary>
		/// The list comes back through out, with a bool result beside it.
		/// </summary>
		bool GetDecorations(Vector3i localPosition, out List<Decoration> list);
	}
}
