using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	/// <summary>
	/// Groups each faction's supply members that are within supply distance of one another, and
	/// shares material and energy inside each group by the supply types' rules:
	/// Creators give their surplus above procurement to Cargo and Users; Creators fill Cargo to
	/// capacity (only to procurement when the Cargo's chain index is below the Creator's);
	/// Cargo gives its surplus to Users, keeps Creators at procurement, and fills Creators of a
	/// higher chain index to capacity (a relay); Users are filled to procurement, even out among
	/// themselves, and with surplus keep Creators and Cargo at procurement.
	/// </summary>
	public class SupplyGroupProcessingModule : ISupplyGroupProcessingModule
	{
		private static readonly enumResourceType[] ResourceTypes = { enumResourceType.material, enumResourceType.energy };

		public SupplyGroupManager SupplyGroups { get; } = new SupplyGroupManager();

		/// <summary>A chain index 0..5 as its flag; out-of-range indices give None.</summary>
		public static Inds I2E(int index)
		{
			if (index < 0 || index > 5)
			{
				return Inds.None;
			}
			return (Inds)(1 << index);
		}

		public void Reset()
		{
			SupplyGroups.ClearAllGroups();
		}

		/// <summary>
		/// Rebuilds the groups: for each faction, members chain together when each pair is
		/// closer than their supply distance; groups of one are not kept.
		/// </summary>
		public void CreateSupplyGroups(IEnumerable<ObjectId> factionIds, IEnumerable<IMemberOfSupplyGroup> members)
		{
			SupplyGroups.ClearAllGroups();
			List<IMemberOfSupplyGroup> all = members.Where(m => !m.Deleted && m.SupplyGroup != SupplyType.Off).ToList();
			foreach (ObjectId faction in factionIds)
			{
				List<IMemberOfSupplyGroup> left = all.Where(m => m.FactionId == faction).ToList();
				while (left.Count > 0)
				{
					List<IMemberOfSupplyGroup> cluster = new List<IMemberOfSupplyGroup> { left[0] };
					left.RemoveAt(0);
					for (int i = 0; i < cluster.Count; i++)
					{
						IMemberOfSupplyGroup member = cluster[i];
						for (int j = left.Count - 1; j >= 0; j--)
						{
							if ((member.ClusteringPosition - left[j].ClusteringPosition).sqrMagnitude < member.GetSquareClusterDistance(left[j]))
							{
								cluster.Add(left[j]);
								left.RemoveAt(j);
							}
						}
					}
					SupplyGroups.AddANewGroup(cluster);
				}
			}
		}

		public void RedistributeResourceForSupplyGroups()
		{
			SupplyGroups.TimeOfLastRedistribution.Now();
			foreach (SupplyGroup group in SupplyGroups.Groups)
			{
				List<SupplyForce> forces = group.SupplyForces.Where(f => !f.Force.Deleted).ToList();
				foreach (SupplyForce force in forces)
				{
					force.ResetBeforeRunning();
				}
				foreach (enumResourceType type in ResourceTypes)
				{
					Redistribute(forces, type);
				}
				foreach (SupplyForce force in forces)
				{
					force.Force.ReportExchanges(force.MaterialChange, force.EnergyChange);
				}
			}
		}

		private static void Redistribute(List<SupplyForce> forces, enumResourceType type)
		{
			foreach (SupplyForce force in forces)
			{
				force.Prime(type);
			}
			List<SupplyForce> creators = forces.Where(f => f.SupplyType == SupplyType.Creator).ToList();
			List<SupplyForce> cargos = forces.Where(f => f.SupplyType == SupplyType.Cargo).ToList();
			List<SupplyForce> users = forces.Where(f => f.SupplyType == SupplyType.User).ToList();

			foreach (SupplyForce creator in creators)
			{
				List<SupplyForce> giver = new List<SupplyForce> { creator };
				Transfer(giver, cargos.Where(c => c.SupplyChainIndex >= creator.SupplyChainIndex).ToList(), TakeGaugeSetting.Full);
				Transfer(giver, cargos.Where(c => c.SupplyChainIndex < creator.SupplyChainIndex).ToList(), TakeGaugeSetting.UpToProc);
				Transfer(giver, users, TakeGaugeSetting.UpToProc);
			}
			Transfer(cargos, users, TakeGaugeSetting.UpToProc);
			Transfer(cargos, creators, TakeGaugeSetting.UpToProc);
			foreach (SupplyForce cargo in cargos)
			{
				List<SupplyForce> relayed = creators.Where(c => c.SupplyChainIndex > cargo.SupplyChainIndex).ToList();
				if (Transfer(new List<SupplyForce> { cargo }, relayed, TakeGaugeSetting.Full) > 0.0)
				{
					cargo.SpecialFlag |= SpecialSupplyResultFlag.FillingCreatorToMax;
					foreach (SupplyForce creator in relayed)
					{
						creator.SpecialFlag |= SpecialSupplyResultFlag.BeingFilledToMax;
					}
				}
			}
			Equalise(users);
			Transfer(users, creators.Concat(cargos).ToList(), TakeGaugeSetting.UpToProc);

			foreach (SupplyForce force in forces)
			{
				force.Finish(type);
			}
		}

		/// <summary>
		/// Moves as much as the givers have above procurement and the takers want, each giver
		/// paying and each taker receiving in proportion to its share. Returns the amount moved.
		/// </summary>
		private static double Transfer(List<SupplyForce> givers, List<SupplyForce> takers, TakeGaugeSetting gauge)
		{
			if (givers.Count == 0 || takers.Count == 0)
			{
				return 0.0;
			}
			double available = givers.Sum(g => g.GetAvailable(GiveGaugeSetting.AboveProc));
			double desired = takers.Where(t => !givers.Contains(t)).Sum(t => t.GetDesired(gauge));
			double moved = Math.Min(available, desired);
			if (moved <= 0.0)
			{
				return 0.0;
			}
			foreach (SupplyForce giver in givers)
			{
				giver.Quantity -= moved * giver.TempAvailable / available;
			}
			foreach (SupplyForce taker in takers.Where(t => !givers.Contains(t)))
			{
				taker.Quantity += moved * taker.TempDesired / desired;
			}
			return moved;
		}

		/// <summary>Brings every user to the same fraction of its capacity.</summary>
		private static void Equalise(List<SupplyForce> users)
		{
			double total = users.Sum(u => u.Quantity);
			double capacity = users.Sum(u => u.Maximum);
			if (users.Count < 2 || capacity <= 0.0)
			{
				return;
			}
			double fraction = total / capacity;
			foreach (SupplyForce user in users)
			{
				user.Quantity = user.Maximum * fraction;
			}
		}
	}
}
