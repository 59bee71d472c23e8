// Replacement for the framework's AiBaseAbstract (a routine of an AI: a behaviour, manoeuvre or additional routine), written from its callers.
using System;
using SeltaVel.Ai.Common;
using SeltaVel.Ai.Interfaces;
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ai.Modules
{
	/// <summary>
	/// A routine of an AI, with the platform it steers once one is assigned.
	/// </summary>
	public abstract class AiBaseAbstract : PrototypeSystem
	{
		protected AiBaseAbstract() : base(0u)
		{
		}

		public Var<Guid> IconGuid { get; } = new Var<Guid>(Guid.Empty);

		public RoutineIdentity OurId { get; } = new RoutineIdentity();

		public virtual AiRoutineType RoutineType
		{
			get
			{
				return AiRoutineType.Behaviour;
			}
		}

		/// <summary>
		/// The platform the routine steers.
		/// </summary>
		public IPlatformInterface C { get; private set; }

		/// <summary>
		/// The AI's control modules (yaw, roll, pitch...) the routine steers through, once assigned.
		/// </summary>
		public AiVehicleManoeuvreCommonVariables Common { get; private set; }

		public void AssignPlatformInterface(IPlatformInterface platform, AiVehicleManoeuvreCommonVariables common = null)
		{
			C = platform;
			Common = common;
			OnPlatformInterfaceAssigned();
		}

		protected virtual void OnPlatformInterfaceAssigned()
		{
		}

		/// <summary>
		/// The altitude limits the routine works best with.
		/// </summary>
		public virtual MigratePack GetDefaultAdjustments()
		{
			return new MigratePack(AltRefType.Sea);
		}

		/// <summary>
		/// Opens the routine's settings window; a routine without one opens nothing.
		/// </summary>
		/// <summary>
		/// A setting sent to every routine of the AI from outside (an action block); a routine that
		/// has the setting takes it.
		/// </summary>
		public virtual void ExternalMessage(MessageType type, float value)
		{
		}

		public virtual IConsoleUi LaunchUi(GuiActivateType activationType)
		{
			return null;
		}
	}
}
