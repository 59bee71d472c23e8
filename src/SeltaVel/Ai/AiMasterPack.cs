using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ai.Modules;
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Ai
{
	/// <summary>
	/// What an AI mainframe holds: its routines (behaviours, manoeuvres and additional routines,
	/// each with a unique id in the pack), which behaviour and manoeuvre are selected, its altitude
	/// adjustments, its movement and firing modes, and whether it attacks salvage.
	/// </summary>
	public class AiMasterPack : PrototypeSystem
	{
		public AiMasterPack(uint uniqueId) : base(uniqueId)
		{
		}

		public List<AiBaseAbstract> Packages { get; } = new List<AiBaseAbstract>();

		public AiAdjustments Adjustments { get; } = new AiAdjustments();

		public Var<uint> SelectedBehaviourId { get; } = new Var<uint>(0u);

		public Var<uint> SelectedManoeuvreId { get; } = new Var<uint>(0u);

		public RoutineAvailability RoutineAvailability { get; } = new RoutineAvailability();

		public VarBool AttackSalvage { get; } = new VarBool(false);

		public Var<MovementType> Movement { get; } = new Var<MovementType>(MovementType.Off);

		public Var<FiringType> Firing { get; } = new Var<FiringType>(FiringType.Off);

		/// <summary>
		/// Adds the routine, giving it an id not yet used in the pack when it has none (or a used
		/// one), and selects it when nothing of its kind is selected.
		/// </summary>
		public void Add(AiBaseAbstract routine)
		{
			if (routine == null || Packages.Contains(routine))
			{
				return;
			}
			if (routine.UniqueId == 0u || Has(routine.UniqueId))
			{
				uint id = 1u;
				foreach (AiBaseAbstract package in Packages)
				{
					if (package.UniqueId >= id)
					{
						id = package.UniqueId + 1u;
					}
				}
				routine.UniqueId = id;
			}
			Packages.Add(routine);
			RoutineAvailability.InUse = (uint)Packages.Count;
			EnsureSomethingSelected();
		}

		public bool Remove(AiBaseAbstract routine)
		{
			bool removed = Packages.Remove(routine);
			RoutineAvailability.InUse = (uint)Packages.Count;
			return removed;
		}

		public bool Has(uint uniqueId)
		{
			return Packages.Any(t => t.UniqueId == uniqueId);
		}

		public bool HasABehaviour()
		{
			return Packages.Any(t => t is BehaviourAbstract);
		}

		public bool GetSelectedBehaviour(out IBehaviour behaviour)
		{
			uint id = SelectedBehaviourId.Us;
			behaviour = Packages.FirstOrDefault(t => t.UniqueId == id && t is IBehaviour) as IBehaviour;
			return behaviour != null;
		}

		public bool GetSelectedManoeuvre(out IManoeuvre manoeuvre)
		{
			uint id = SelectedManoeuvreId.Us;
			manoeuvre = Packages.FirstOrDefault(t => t.UniqueId == id && t is IManoeuvre) as IManoeuvre;
			return manoeuvre != null;
		}

		/// <summary>
		/// A selection that names no routine of its kind moves to the first routine of that kind.
		/// </summary>
		public void EnsureSomethingSelected()
		{
			IBehaviour behaviour;
			if (!GetSelectedBehaviour(out behaviour))
			{
				AiBaseAbstract first = Packages.FirstOrDefault(t => t is IBehaviour);
				if (first != null)
				{
					SelectedBehaviourId.Us = first.UniqueId;
				}
			}
			IManoeuvre manoeuvre;
			if (!GetSelectedManoeuvre(out manoeuvre))
			{
				AiBaseAbstract first = Packages.FirstOrDefault(t => t is IManoeuvre);
				if (first != null)
				{
					SelectedManoeuvreId.Us = first.UniqueId;
				}
			}
		}

		/// <summary>
		/// A setting sent from outside: the adjustments and every routine take what they have.
		/// </summary>
		public void ExternalMessage(MessageType type, float value)
		{
			Adjustments.ExternalMessage(type, value);
			foreach (AiBaseAbstract package in Packages)
			{
				package.ExternalMessage(type, value);
			}
		}
	}
}
