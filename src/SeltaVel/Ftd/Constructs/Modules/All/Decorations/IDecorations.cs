/*
 * Adds deleting a Decoration, checking for decorations at a Vector3i, and enumerating all of them,
 * to IDecorationsRestricted.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
	public interface IDecorations : IDecorationsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		void DeleteDecoration(Decoration decoration);

		bool AreDecorationsHere(Vector3i lp);

		IEnumerable<Decoration> DecorationList { get; }
	}
}
