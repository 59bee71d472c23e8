// Replacement for the framework's ConstructableControlBase, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Controls.ConstructModules
{
	/// <summary>
	/// A construct's controls: requests made in an update add up, and at the fixed update they
	/// become the last requests and are passed on to every registered responding module. Drives
	/// stay set until changed.
	/// </summary>
	public abstract class ConstructableControlBase<TConstruct, TBlock, TBlockPart> : AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>, IControl
	{
		private static readonly Drive[] SerialisedDrives = { Drive.Main, Drive.Secondary, Drive.Tertiary, Drive.UpMove, Drive.VMove, Drive.WMove };

		private ControlInputs _requests = new ControlInputs();
		private readonly Dictionary<string, float> _customTagRequests = new Dictionary<string, float>();
		private int _playerControlUpdatesLeft;

		protected ConstructableControlBase(TConstruct construct) : base(construct)
		{
		}

		protected abstract IJetBalancingRestricted JetBalancing { get; set; }

		public ControlInputs Last { get; private set; } = new ControlInputs();

		public RespondingModuleList RespondingModules { get; } = new RespondingModuleList();

		public float MainSpeed
		{
			get
			{
				return GetDrive(Drive.Main);
			}
		}

		public float Secondary
		{
			get
			{
				return GetDrive(Drive.Secondary);
			}
		}

		public float Tertiary
		{
			get
			{
				return GetDrive(Drive.Tertiary);
			}
		}

		public IEnumerable<KeyValuePair<string, float>> CustomTagRequests
		{
			get
			{
				return _customTagRequests;
			}
		}

		public void MakeRequest(ControlType control, float value)
		{
			_requests.Add(control, value);
		}

		public void SetRequest(ControlType control, float value)
		{
			_requests.Set(control, value);
		}

		public void MakeRequestToCustomTag(string tag, float value)
		{
			float now;
			_customTagRequests.TryGetValue(tag, out now);
			_customTagRequests[tag] = now + value;
		}

		public float GetDrive(Drive drive)
		{
			return _requests.GetDrive(drive);
		}

		public void SetDrive(Drive drive, float value)
		{
			_requests.SetDrive(drive, Math.Max(-1f, Math.Min(1f, value)));
		}

		public void StopDrive(Drive drive)
		{
			_requests.SetDrive(drive, 0f);
		}

		public void SetDrivesToZero()
		{
			foreach (Drive drive in SerialisedDrives)
			{
				StopDrive(drive);
			}
		}

		/// <summary>
		/// Adds the modules when their block becomes available to the construct, and removes them
		/// when it is lost.
		/// </summary>
		public void AddRemove(IBlockStateChange change, params RespondingModule[] modules)
		{
			if (change.IsAvailableToConstruct)
			{
				RespondingModules.AddRemove(true, modules);
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				RespondingModules.AddRemove(false, modules);
			}
		}

		/// <summary>
		/// The player is steering this update and the next; AI requests should give way.
		/// </summary>
		public void PlayerControllingNow()
		{
			_playerControlUpdatesLeft = 2;
		}

		public bool IsPlayerOverridingControls()
		{
			return _playerControlUpdatesLeft > 0;
		}

		public float[] Serialize()
		{
			float[] data = new float[SerialisedDrives.Length];
			for (int i = 0; i < SerialisedDrives.Length; i++)
			{
				data[i] = GetDrive(SerialisedDrives[i]);
			}
			return data;
		}

		public void Deserialise(float[] data)
		{
			if (data == null)
			{
				return;
			}
			for (int i = 0; i < SerialisedDrives.Length && i < data.Length; i++)
			{
				SetDrive(SerialisedDrives[i], data[i]);
			}
		}

		/// <summary>
		/// A controller's forwards and backwards requests (W and S) move the Main drive by one a second, both
		/// together stop it. The requests of this update become the last ones, each responding module is given
		/// its share and responds, and a new update of requests begins with the drives carried over.
		/// </summary>
		public void RunFixedUpdate(ISectorTimeStep dt)
		{
			float forwards = _requests.GetInput(ControlType.ActivateRightVMove);
			float backwards = _requests.GetInput(ControlType.VMove);
			if (forwards > 0f && backwards > 0f)
			{
				StopDrive(Drive.Main);
			}
			else if (forwards > 0f || backwards > 0f)
			{
				SetDrive(Drive.Main, GetDrive(Drive.Main) + Math.Sign(forwards - backwards) * dt.DeltaTime);
			}
			Last = _requests;
			_requests = new ControlInputs();
			_requests.CopyDrivesFrom(Last);
			_customTagRequests.Clear();
			foreach (RespondingModule module in RespondingModules.ToArray())
			{
				AdvRespondingModule advanced = module as AdvRespondingModule;
				if (advanced != null)
				{
					advanced.TakeControls(Last);
				}
				module.Respond(dt);
			}
			if (_playerControlUpdatesLeft > 0)
			{
				_playerControlUpdatesLeft--;
			}
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				RespondingModules.Clear();
			}
		}
	}
}
