// Replacement for the framework's RespondingModule, written from its callers.
using System;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// The part of a block that responds to control: the drive requested of it in an update is
	/// clamped into its range, kept as its control value, and passed to the block's response.
	/// </summary>
	public class RespondingModule : PrototypeSystem, IRespondingModule
	{
		private Action<ISectorTimeStep> _response;

		public RespondingModule(uint uniqueId) : base(uniqueId)
		{
		}

		public string Name { get; set; }

		/// <summary>
		/// Tells apart the responding modules of one block.
		/// </summary>
		public uint Identifier { get; set; }

		public IControlUser User { get; private set; }

		public bool Loaded { get; set; }

		public PropulsionRequest Request { get; } = new PropulsionRequest();

		public PropulsionRequest InstantRequest { get; } = new PropulsionRequest();

		public VarFloatClamp PowerScale { get; private set; } = new VarFloatClamp(1f, 0f, 1f);

		public float ControlValueNow { get; protected set; }

		public Var<float> MainScale { get; } = new Var<float>(0f);

		public Var<float> ForwardScale { get; } = new Var<float>(0f);

		public Var<float> UpScale { get; } = new Var<float>(0f);

		public Var<float> YawScale { get; } = new Var<float>(0f);

		public Var<float> PitchScale { get; } = new Var<float>(0f);

		public Var<float> RollScale { get; } = new Var<float>(0f);

		public Var<ResponseType> YawResponseType { get; } = new Var<ResponseType>(ResponseType.Percentage);

		public Var<ResponseType> PitchResponseType { get; } = new Var<ResponseType>(ResponseType.Percentage);

		public Var<ResponseType> RollResponseType { get; } = new Var<ResponseType>(ResponseType.Percentage);

		public Var<ResponseType> UpResponseType { get; } = new Var<ResponseType>(ResponseType.Percentage);

		public virtual float Min { get; set; } = -1f;

		public virtual float Max { get; set; } = 1f;

		public void Configure(IControlUser user, Action<ISectorTimeStep> response)
		{
			User = user;
			_response = response;
		}

		public void ConfigurePowerScale(float initial, float max)
		{
			ConfigurePowerScale(initial, 0f, max);
		}

		public void ConfigurePowerScale(float initial, float min, float max)
		{
			PowerScale = new VarFloatClamp(initial, min, max);
		}

		/// <summary>
		/// Reads back its saved settings; from then on it counts as loaded, so its block keeps them instead of its defaults.
		/// </summary>
		public override bool Load(SuperSaverBytesWithId s, SaveCriteria criteria, Version version = null)
		{
			Loaded = true;
			return base.Load(s, criteria, version);
		}

		public bool HasAnything()
		{
			return User != null && (ControlValueNow != 0f || Request.LastDrive != 0f);
		}

		/// <summary>
		/// Ends an update: the drive requested since the last one, instant requests included, becomes
		/// the control value, and the block responds to it.
		/// </summary>
		public virtual void Respond(ISectorTimeStep dt)
		{
			float drive = Request.Complete() + InstantRequest.Complete();
			ControlValueNow = Math.Max(Min, Math.Min(Max, drive));
			if (_response != null)
			{
				_response(dt);
			}
		}
	}
}
