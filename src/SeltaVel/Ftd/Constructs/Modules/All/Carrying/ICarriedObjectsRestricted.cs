/*
 * Adds objects either as raw Transforms or as typed references, and removes references; the
 * generic AddObject returns the same type T it was given.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Carrying
{
	public interface ICarriedObjectsRestricted : IRestrictedModuleInterface
	{
		void AddObject(Transform T);

		/// <summary>
		/// Omitting removalType passes RemovalType.Release.
		/// </summary>
		void RemoveObject(ICarriedObjectReference wrapper, RemovalType removalType = RemovalType.Release);

		T AddObject<T>(T wrapper) where T : ICarriedObjectReference;
	}
}
