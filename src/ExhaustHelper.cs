using System.Collections.Generic;
using SeltaVel.Core.Types;

/// <summary>
/// Works out where the gas of an exhaust node goes. The pipework is split at the turbochargers
/// into sections; the gas a cylinder blows into a section is shared by the section's exits and by
/// the turbochargers it feeds, and the gas passing a turbocharger goes on into the section beyond
/// it, towards the exits.
/// </summary>
public static class ExhaustHelper
{
	private static readonly Vector3i[] Directions =
	{
		Vector3i.forward, Vector3i.back, Vector3i.up, Vector3i.down, Vector3i.right, Vector3i.left
	};

	/// <summary>
	/// Rebuilds the sections of the node the exits belong to, the sections of the cylinders that
	/// blow into it, the distance of each pipe from the exits and how well each pipe vents. A node
	/// without exits gives its cylinders nowhere to send gas.
	/// </summary>
	public static void ProcessExhaustPaths(List<ExhaustComponent> exhaustsOutputting, int processingId)
	{
		if (exhaustsOutputting == null || exhaustsOutputting.Count == 0 || exhaustsOutputting[0].Node == null)
		{
			return;
		}
		ExhaustNode node = exhaustsOutputting[0].Node;
		List<ExhaustComponent> components = node.GetComponents();

		// Distance from the exits through the pipework, turbochargers included.
		Dictionary<ExhaustComponent, int> distance = new Dictionary<ExhaustComponent, int>();
		Queue<ExhaustComponent> queue = new Queue<ExhaustComponent>();
		foreach (ExhaustComponent exit in exhaustsOutputting)
		{
			if (exit != null && exit.IsAlive && !distance.ContainsKey(exit))
			{
				distance[exit] = 0;
				queue.Enqueue(exit);
			}
		}
		while (queue.Count > 0)
		{
			ExhaustComponent current = queue.Dequeue();
			foreach (ExhaustComponent neighbour in Neighbours(current))
			{
				if (!distance.ContainsKey(neighbour))
				{
					distance[neighbour] = distance[current] + 1;
					queue.Enqueue(neighbour);
				}
			}
		}
		foreach (ExhaustComponent component in components)
		{
			component.DistanceToExit = distance.TryGetValue(component, out int d) ? d : int.MaxValue;
			if (component.IsOutputting)
			{
				component.CheckIfExternal();
			}
		}

		// Sections: the pipes between turbochargers, each shared by the pipes in it.
		Dictionary<ExhaustComponent, ExhaustSection> sectionOf = new Dictionary<ExhaustComponent, ExhaustSection>();
		foreach (ExhaustComponent start in components)
		{
			if (start.IsTurbo || start.LastProcessingId == processingId)
			{
				continue;
			}
			ExhaustSection section = new ExhaustSection();
			Stack<ExhaustComponent> stack = new Stack<ExhaustComponent>();
			start.LastProcessingId = processingId;
			stack.Push(start);
			while (stack.Count > 0)
			{
				ExhaustComponent current = stack.Pop();
				sectionOf[current] = section;
				if (current.IsOutputting)
				{
					section.Consumers.Add(current);
				}
				foreach (ExhaustComponent neighbour in Neighbours(current))
				{
					if (!neighbour.IsTurbo && neighbour.LastProcessingId != processingId)
					{
						neighbour.LastProcessingId = processingId;
						stack.Push(neighbour);
					}
				}
			}
		}

		// A turbocharger passes its gas on towards the exits: into the section (or turbocharger) of
		// its neighbour nearest to them. It takes gas from the other sections next to it.
		Dictionary<ExhaustComponent, ExhaustSection> singleSections = new Dictionary<ExhaustComponent, ExhaustSection>();
		foreach (ExhaustComponent component in components)
		{
			if (!component.IsTurbo)
			{
				continue;
			}
			component.Section = null;
			ExhaustComponent downstream = null;
			if (!component.IsOutputting)
			{
				foreach (ExhaustComponent neighbour in Neighbours(component))
				{
					if (neighbour.DistanceToExit < component.DistanceToExit && (downstream == null || neighbour.DistanceToExit < downstream.DistanceToExit))
					{
						downstream = neighbour;
					}
				}
			}
			if (downstream != null)
			{
				component.Section = downstream.IsTurbo ? SingleSection(singleSections, downstream) : sectionOf[downstream];
			}
			foreach (ExhaustComponent neighbour in Neighbours(component))
			{
				if (!neighbour.IsTurbo && sectionOf.TryGetValue(neighbour, out ExhaustSection upstream) && upstream != component.Section && !upstream.Consumers.Contains(component))
				{
					upstream.Consumers.Add(component);
				}
			}
		}

		// Cylinders blow into the section of each pipe they touch, or straight into a turbocharger.
		foreach (ExhaustComponent component in components)
		{
			ExhaustSection entry = component.IsTurbo ? SingleSection(singleSections, component) : sectionOf[component];
			foreach (FuelEngineCylinderBlock cylinder in component.Cylinders)
			{
				if (cylinder != null && cylinder.IsAlive && !cylinder.Sections.Contains(entry))
				{
					cylinder.Sections.Add(entry);
				}
			}
		}

		// Venting: a pipe vents as well as the best way out of its section.
		Dictionary<ExhaustSection, float> venting = new Dictionary<ExhaustSection, float>();
		foreach (ExhaustComponent component in components)
		{
			if (component.IsOutputting)
			{
				continue;
			}
			float factor = component.IsTurbo ? TurboVenting(component, venting, 0) : SectionVenting(sectionOf[component], venting, 0);
			component.ExitInfo = new ExhaustExitInfo { AirflowModifier = factor };
		}
	}

	private static ExhaustSection SingleSection(Dictionary<ExhaustComponent, ExhaustSection> singleSections, ExhaustComponent turbo)
	{
		if (!singleSections.TryGetValue(turbo, out ExhaustSection section))
		{
			section = new ExhaustSection(turbo);
			singleSections[turbo] = section;
		}
		return section;
	}

	private static float SectionVenting(ExhaustSection section, Dictionary<ExhaustSection, float> venting, int depth)
	{
		if (venting.TryGetValue(section, out float known))
		{
			return known;
		}
		float best = 0f;
		// The depth guard stops a loop in unusual pipework; each step goes nearer to the exits.
		if (depth < 64)
		{
			foreach (ExhaustComponent consumer in section.Consumers)
			{
				float factor = consumer.IsOutputting ? (consumer.ExitInfo == null ? 0f : consumer.ExitInfo.AirflowModifier) : TurboVenting(consumer, venting, depth + 1);
				if (factor > best)
				{
					best = factor;
				}
			}
		}
		venting[section] = best;
		return best;
	}

	private static float TurboVenting(ExhaustComponent turbo, Dictionary<ExhaustSection, float> venting, int depth)
	{
		if (turbo.IsOutputting)
		{
			return turbo.ExitInfo == null ? 0f : turbo.ExitInfo.AirflowModifier;
		}
		return turbo.Section == null ? 0f : SectionVenting(turbo.Section, venting, depth + 1);
	}

	private static IEnumerable<ExhaustComponent> Neighbours(ExhaustComponent component)
	{
		IAllBasicsRestricted basics = component.GetConstructableOrSubConstructable().AllBasicsRestricted;
		for (int i = 0; i < Directions.Length; i++)
		{
			if (basics.GetBlockViaLocalPosition(component.LocalPosition + Directions[i]) is ExhaustComponent neighbour && neighbour.IsAlive && neighbour.Node == component.Node)
			{
				yield return neighbour;
			}
		}
	}
}
