/*
 * Wraps a CarriedObjects instance as a construct module and passes every public member and call
 * straight through to it. During link-up it gets or creates a child transform of the construct's
 * transform to hold carried objects, builds the module around it, and registers Update with the
 * construct's scheduler. Cleanup unregisters Update in the AtBeginning phase and tears the module
 * down in the AtEnd phase.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Carrying
{
	[ConstructModule(typeof(ICarriedObjects), typeof(ICarriedObjectsRestricted))]
	public class ConstructableCarriedObject : AllConstructModule, ICarriedObjects, ICarriedObjectsRestricted
	{
		public CarriedObjects Module;

		public Transform Folder => Module.Folder;

		public List<ICarriedObjectReference> Objects => Module.Objects;

		public ConstructableCarriedObject(AllConstruct C) : base(C)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			try
			{
				TryConstruct();
			}
			catch (System.Security.SecurityException)
			{
				// If building the folder throws a SecurityException, a module with no folder or
				// game object is created instead, so Module is not left null.
				Module = new CarriedObjects(null, null);
			}

			// Registration happens on both paths, so Update also runs with the fallback module.
			_construct.Main.Scheduler.RegisterForUpdate(Update);
		}

		void TryConstruct()
		{
			Transform folder = Aux.CreateChildTransformIfItDoesntExist(_construct.GameObject.myTransform, "CARRIED OBJECTS").transform;

			Module = new CarriedObjects(folder, _construct.GameObject);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.AtBeginning)
		{
			_construct.Main.Scheduler.UnregisterForUpdate(Update);
		}
		else if (phase == CleanUpPhase.AtEnd)
		{
			Module.CleanUp();
			// Any forwarding member called after this point would throw on the null module.
			Module = null;
		}
	}

	void Update(ITimeStep dt)
	{
			// The level of detail is the larger integer value of the two camera readings; for
			// example, readings 1 and 3 give 3.
			Module.RunUpdate((LevelOfDetail)Math.Max((int)_construct.Main.CameraDistance.CurrentLevelOfDetail, (int)_construct.Main.SecondCameraDistance.CurrentLevelOfDetail), _construct.Main.ChunkControls.ShrinkMeshes, _construct.Main.ChunkControls.SpecialView, dt);
	}

	public void AddObject(Transform T)
	{
			Module.AddObject(T);
	}

	public void RemoveObject(ICarriedObjectReference wrapper, RemovalType removalType)
	{
		Module.Destroy(wrapper, removalType);
	}

	public T AddObject<T>(T wrapper) where T : ICarriedObjectReference
	{
		return Module.AddObject(wrapper);
	}

	public void LimitsChanged(SeltaVel.Constructs.Modules.Main.ChunkControls.Limits xLim, SeltaVel.Constructs.Modules.Main.ChunkControls.Limits yLim, SeltaVel.Constructs.Modules.Main.ChunkControls.Limits zLim)
	{
		Module.LimitsChanged(xLim, yLim, zLim);
	}
}
}
