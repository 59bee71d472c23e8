// Replacement for the framework's Team, written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.StrategicAi.Tiles;

namespace SeltaVel.StrategicAi.Teams
{
	/// <summary>
	/// A faction as the strategic AI sees it: its id and name, whether the AI plays it, what it
	/// can build and the territory it holds. It stands for its id wherever an id is asked for.
	/// </summary>
	public class Team
	{
		public Team(World world, ObjectId id, string name, bool underAiControl)
		{
			World = world;
			Id = id;
			Name = name;
			UnderAiControl = underAiControl;
		}

		public World World { get; set; }

		public ObjectId Id { get; set; }

		public string Name { get; set; }

		public bool UnderAiControl { get; set; }

		public double MaterialCostPerFuel { get; set; }

		public double MaterialCostPerAmmo { get; set; }

		public TeamInventory Inventory { get; set; } = new TeamInventory();

		public Territories Territories { get; set; } = new Territories();

		public static implicit operator ObjectId(Team team)
		{
			return team == null ? null : team.Id;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
