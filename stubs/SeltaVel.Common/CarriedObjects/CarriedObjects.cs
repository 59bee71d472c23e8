// Replacement for the framework's CarriedObjects, written from its callers.
using System.Collections.Generic;
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Constructs.Modules.Main.ChunkControls;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// The objects a construct carries, kept under one folder transform and updated each frame.
	/// </summary>
	public class CarriedObjects
	{
		public CarriedObjects(Transform folder, object owner)
		{
			Folder = folder;
			Owner = owner;
		}

		public Transform Folder { get; private set; }

		public object Owner { get; private set; }

		public List<ICarriedObjectReference> Objects { get; } = new List<ICarriedObjectReference>();

		/// <summary>
		/// The construct's limits on each axis, as last given.
		/// </summary>
		public Limits XLimits { get; private set; }

		public Limits YLimits { get; private set; }

		public Limits ZLimits { get; private set; }

		/// <summary>
		/// Puts a bare transform under the folder.
		/// </summary>
		public void AddObject(Transform T)
		{
			if (T != null && Folder != null)
			{
				T.SetParent(Folder, false);
			}
		}

		/// <summary>
		/// Takes a wrapped object into the folder and keeps it, to be updated each frame.
		/// </summary>
		public T AddObject<T>(T wrapper) where T : ICarriedObjectReference
		{
			if (wrapper == null)
			{
				return wrapper;
			}
			if (!Objects.Contains(wrapper))
			{
				Objects.Add(wrapper);
			}
			wrapper.Carrier = this;
			if (wrapper.ObjectItself != null && Folder != null)
			{
				wrapper.ObjectItself.transform.SetParent(Folder, false);
			}
			return wrapper;
		}

		/// <summary>
		/// Stops carrying the object and destroys its game object.
		/// </summary>
		public void Destroy(ICarriedObjectReference wrapper, RemovalType removalType)
		{
			if (wrapper == null)
			{
				return;
			}
			Objects.Remove(wrapper);
			if (wrapper.Carrier == this)
			{
				wrapper.Carrier = null;
			}
			if (removalType == RemovalType.Destroy && wrapper.ObjectItself != null)
			{
				Object.Destroy(wrapper.ObjectItself);
			}
		}

		/// <summary>
		/// Runs each carried object's update callback.
		/// </summary>
		public void RunUpdate(LevelOfDetail levelOfDetail, bool shrinkMeshes, SpecialBuildView specialView, ITimeStep dt)
		{
			foreach (ICarriedObjectReference wrapper in Objects.ToArray())
			{
				if (wrapper.Callback != null)
				{
					wrapper.Callback(wrapper, dt);
				}
			}
		}

		public void LimitsChanged(Limits xLim, Limits yLim, Limits zLim)
		{
			XLimits = xLim;
			YLimits = yLim;
			ZLimits = zLim;
		}

		/// <summary>
		/// Destroys every carried object.
		/// </summary>
		public void CleanUp()
		{
			foreach (ICarriedObjectReference wrapper in Objects.ToArray())
			{
				Destroy(wrapper, RemovalType.Destroy);
			}
			Objects.Clear();
		}
	}
}
