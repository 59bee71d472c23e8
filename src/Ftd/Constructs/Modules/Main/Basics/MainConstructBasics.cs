/*
 * Answers cost and sub-construct lookups for a main construct by delegating to its block
 * collection and, for drones, to each force held in a drone port.
 */
using System.Linq;
using SeltaVel.Common.Modules;
using SeltaVel.Modding;
using SeltaVel.Blocks.SubvehicleSpawning;

namespace Ftd.Constructs.Modules.Main.Basics
{
	[ConstructModule(typeof(IMainBasics), typeof(IMainBasicsRestricted))]
	public class MainConstructBasics : MainConstructModule, IMainBasics, IMainBasicsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		protected override void CleanUp(CleanUpPhase phase)
		{
		}

		public MainConstructBasics(MainConstruct C) : base(C)
		{
		}

		/// <summary>
		/// Starts from the construct's own block cost. When IncludeDrones is set, it adds the cost
		/// of each non-null drone-port force: the live construct's cost when the force is in play,
		/// otherwise the cost from its Source.
		/// </summary>
		public ResourcePacket GetResourceCost(ValueQueryType queryType)
		{
			ResourcePacket resourcePacket = _construct.AllBasics.GetResourceCost(queryType);
			if (queryType.HasAFlagNoGarbage(ValueQueryType.IncludeDrones))
			{
				foreach (Force item in _construct.GetForce().MothershipAndDrone.DronePorts.Where((DronePositioning t) => t.Force != null).Select((DronePositioning t) => t.Force))
				{
					if (item.IsInPlay)
					{
						resourcePacket.Add(item.C.AllBasics.GetResourceCost(queryType));
					}
					else
					{
						resourcePacket.Add(item.Source.GetResourceCost(queryType));
					}
				}
			}
			return resourcePacket;
		}

		/// <summary>
		/// Out-of-range indices, negative or too large, return null instead of throwing.
		/// </summary>
		public SubConstruct GetSubConstruct(int PersistentSubConstructIndex)
		{
			if (PersistentSubConstructIndex < 0 || PersistentSubConstructIndex >= _construct.AllSubConstructsPerIndex.Count)
			{
				return null;
			}
			return _construct.AllSubConstructsPerIndex[PersistentSubConstructIndex];
		}
	}
}
