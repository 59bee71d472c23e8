/*
 * Tracks the vehicle controllers near an avatar, picks the one it drives, and passes the avatar's
 * pressed keys to that controller. EnterControlArea gathers controllers and ThrowAwayDistant drops
 * those 8 units or farther away. SelectControllerFromAvailableList picks the closest one, unless
 * an explicit takeover happened in the last 2 seconds. SwapController keeps each controller's
 * ControlScript link in step with ActiveController, then invokes ControlChangedAction, so that
 * action must be assigned before any swap. SetKeyPresses replaces the key list that
 * ControlControllers hands over on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;
using Object = UnityEngine.Object;
using SeltaVel.Common.Controls;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Avatar.Control
{
	public class ConstructableControlModule : IControllingControls
	{
		public bool IsNull()
		{
			// A Unity Transform compares equal to null when it was never set and also once it has
			// been destroyed.
			return this.myTransform == null;
		}

		public ConstructableController ActiveController { get; set; }

		public ObjectId Team { get; set; }

		public void Reset()
		{
			this.PressedKeys.Clear();
		}

		public Transform myTransform { get; set; }

		public void EnterControlArea(ConstructableController CC)
		{
			// Remote-controlled controllers are never listed, and the Contains check keeps each
			// controller in the list only once.
			if (!CC.IsRemoteControlled() && !this.otherControllers.Contains(CC))
			{
				this.otherControllers.Add(CC);
			}
		}

		public void RemoveControl(ConstructableController toRemove)
		{
			if (this.otherControllers.Contains(toRemove))
			{
				this.otherControllers.Remove(toRemove);
			}
		}

		public void FindClosestVehicleController()
		{
			// A deleted or remote-controlled active controller is released first, so the choice
			// below starts from no controller.
			if (this.ActiveController != null && this.ActiveController.IsDeleted)
			{
				this.SwapController(null);
			}
			if (this.ActiveController != null && this.ActiveController.IsRemoteControlled())
			{
				this.SwapController(null);
			}
			if (this.otherControllers.Count == 0)
			{
				if (this.ActiveController != null)
				{
					this.SwapController(null);
					return;
				}
			}
			else if (this.otherControllers.Count == 1)
			{
				if (this.ActiveController != this.otherControllers[0])
				{
					this.SwapController(this.otherControllers[0]);
					return;
				}
			}
			else
			{
				ConstructableController closestController = null;
				// The threshold is a squared distance, so only a live candidate within 100 units
				// can win. Example: candidates at squared distances 25 and 49 pick the first. If
				// none qualifies, closestController stays null and the swap releases control.
				float closestSqrDistance = 10000f;
				foreach (ConstructableController candidate in this.otherControllers)
				{
					if (candidate != null && candidate.IsAlive)
					{
						float sqrMagnitude = (candidate.GameWorldPosition - this.myTransform.position).sqrMagnitude;
						if (sqrMagnitude < closestSqrDistance)
						{
							closestController = candidate;
							closestSqrDistance = sqrMagnitude;
						}
					}
				}
				if (this.ActiveController != closestController)
				{
					this.SwapController(closestController);
				}
			}
		}

		public void SwapController(ConstructableController CC)
		{
			// The old controller's back-link is cleared before relinking, so only the current
			// controller points at this module.
			if (this.ActiveController != null)
			{
				this.ActiveController.ControlScript = null;
			}
			this.ActiveController = CC;
			if (this.ActiveController != null)
			{
				this.ActiveController.ControlScript = this;
			}
			this.ControllerSwapped();
		}

		public void ControllerSwapped()
		{
			this.ControlChangedAction();
		}

		public Action ControlChangedAction;
		private List<ConstructableController> otherControllers = new List<ConstructableController>();
		public bool _somethingPressed;

		public void TryToTakeOverThisController(ConstructableController CC)
		{
			// Stamping the time makes SelectControllerFromAvailableList hold off for 2 seconds, so
			// the automatic search cannot override an explicit takeover straight away.
			this.timeWhenGivenAController = Time.time;
			this.SwapController(CC);
		}

		public void SelectControllerFromAvailableList()
		{
			// Example: with a takeover at time 10, a call at 11.5 does nothing and a call at 12.1
			// searches again. The initial -100 lets the first call search at once.
			if (Time.time - this.timeWhenGivenAController > 2f)
			{
				this.FindClosestVehicleController();
			}
		}

		public void ControlControllers()
		{
			if (this.ActiveController != null && this.ActiveController.IsAlive)
			{
				// The return value tells whether any key acted on the controller; only then is the
				// construct told a player is controlling it now.
				this._somethingPressed = this.ActiveController.InterpretTheseInputs(new KeySet(this.PressedKeys));
				if (this._somethingPressed)
				{
					this.ActiveController.MainConstruct.ControlsRestricted.PlayerControllingNow();
				}
			}
		}

		public void SetKeyPresses(int[] keyPresses)
		{
			// The old keys are cleared and the flag reset, then each incoming int is cast to a
			// KeyInputsForVehicles value in a new list.
			this.Reset();
			this._somethingPressed = false;
			this.PressedKeys = (from t in keyPresses
			select (KeyInputsForVehicles)t).ToList<KeyInputsForVehicles>();
		}

		public int[] GetKeyPresses()
		{
			return (from t in this.PressedKeys
			select (int)t).ToArray<int>();
		}

		public void ThrowAwayDistant()
		{
			// This keeps only non-null, undeleted controllers closer than 8 units to the avatar
			// root. ActiveController itself is not changed here.
			this.otherControllers = (from t in this.otherControllers
			where t != null && t.IsNotDeleted && !(Vector3.Distance(t.GameWorldPosition, this.myTransform.position) >= 8f)
			select t).ToList<ConstructableController>();
		}

		public List<KeyInputsForVehicles> PressedKeys = new List<KeyInputsForVehicles>();
		private float timeWhenGivenAController = -100f;
	}
}
