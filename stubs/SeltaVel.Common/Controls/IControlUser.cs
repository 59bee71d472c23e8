// Replacement for the framework's IControlUser, written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// A block whose responding modules act for it.
	/// </summary>
	public interface IControlUser
	{
		Vector3i LocalPosition { get; }
		bool IsOnSubConstructable { get; }
		Vector3 GetPositionRelativeToCentreOfMassOfMainHull();
		IMainConstructBlock MainConstruct { get; }
	}
}
