/*
 * Shrinks a main construct and its sub-constructs to the smallest factor requested by registered
 * size changers. The fixed-update hook is registered at link-up and removed in the early clean-up
 * phase, and the late phase cleans up and forgets every changer. Each step takes the minimum size
 * among valid changers and hands it to SizeFactor. SizeFactor rescales the carried-object folders
 * only when the value changes.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using UnityEngine;

namespace Ftd.Constructs.Modules.Main.Rigidity
{
	[ConstructModule(typeof(IScaling), typeof(IScalingRestricted))]
	public class Scaling : MainConstructModule, IScaling, IScalingRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		private List<SizeChanger> _list = new List<SizeChanger>();

		private float _sizeFactor = 1f;

		public Scaling(MainConstruct C)
			: base(C)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			_construct.Scheduler.RegisterForFixedUpdate(RunFixedUpdate);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.Early)
			{
				_construct.Scheduler.UnregisterForFixedUpdate(RunFixedUpdate);
			}
			else if (phase == CleanUpPhase.Late)
			{
				foreach (SizeChanger sizeChanger in _list)
				{
					sizeChanger.CleanUp();
				}
				_list.Clear();
			}
		}

		/// <summary>
		/// Additions and removals are ignored while the module is inactive.
		/// </summary>
		public void AddSizeChanger(SizeChanger newSizeChanger)
		{
			if (Active)
			{
				_list.Add(newSizeChanger);
			}
		}

		public void RemoveSizeChanger(SizeChanger oldSizeChanger)
		{
			if (Active)
			{
				_list.Remove(oldSizeChanger);
			}
		}

		private void RunFixedUpdate(ITimeStep dt)
		{
			if (!Active)
			{
				return;
			}
			// Starting at 1 caps the result: changers asking for 0.5 and 0.8 give 0.5, but a lone
			// 1.2 leaves the size at 1.
			float smallestSize = 1f;
			try
			{
				foreach (SizeChanger sizeChanger in _list)
				{
					if (sizeChanger.fnIsValid())
					{
						smallestSize = Mathf.Min(smallestSize, sizeChanger.SizeToChangeTo);
					}
				}
			}
			catch (Exception exception)
			{
				// Any exception while checking changers falls back to full size.
				AdvLogger.LogException("Error calculating scale changes, using 1", exception, LogOptions.LogToDBAndSteamNetworking);
				smallestSize = 1f;
			}
			SizeFactor = smallestSize;
		}

		public float SizeFactor
		{
			get
			{
				return _sizeFactor;
			}
			set
			{
				// The exact comparison skips the rescan and rescale when the size is unchanged.
				if (!(_sizeFactor == value))
				{
					_sizeFactor = value;
					base._construct.CarriedObjects.Folder.localScale = new Vector3(_sizeFactor, _sizeFactor, _sizeFactor);
					// Sub-constructs below the main construct get the same uniform scale.
					List<SubConstruct> subConstructs = new List<SubConstruct>();
					base._construct.AllBasicsRestricted.GetSubConstructsBelowUs(subConstructs);
					foreach (SubConstruct subConstruct in subConstructs)
					{
						subConstruct.CarriedObjects.Folder.localScale = new Vector3(_sizeFactor, _sizeFactor, _sizeFactor);
					}
				}
			}
		}
	}
}
