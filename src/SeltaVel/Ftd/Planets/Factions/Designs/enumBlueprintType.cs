namespace SeltaVel.Ftd.Planets.Factions.Designs
{
	/// <summary>
	/// The category a design (or a favourite) is filed under. The first fifteen values are the
	/// categories a building bar lists, in order; the rest are special markers. Older names of a
	/// category share its value, so a design filed under either name is found under both (a favourite
	/// added from a vehicle list, "standard", is uncategorised).
	/// </summary>
	public enum enumBlueprintType
	{
		Ship,
		Plane,
		Ballooncraft,
		Thrustercraft,
		Helicopter,
		Spacecraft,
		Submarine,
		Installation,
		Drone,
		Building,
		Tank,
		Experiment,
		Misc,
		Weapon,
		WeaponAi,
		Magnet,
		LandBased,
		UfoSpace,
		BossPlane1,
		BlockadeRunner,
		MainBattlefleetOffshore,
		SupportBattlefleetOffshore,
		MainBattlefleetRings,
		VehiclesAllForDesigner,
		All,
		Invalid,

		ship = Ship,
		aircraft = Plane,
		ballooncraft = Ballooncraft,
		Airship = Ballooncraft,
		Blimp = Ballooncraft,
		thrustercraft = Thrustercraft,
		Thruster = Thrustercraft,
		helicopter = Helicopter,
		VTOL = Helicopter,
		spacecraft = Spacecraft,
		Space = Spacecraft,
		Satellite = Spacecraft,
		submarine = Submarine,
		Submerisble = Submarine,
		installation = Installation,
		Structure = Installation,
		Fortress = Installation,
		droneTarget = Drone,
		PlaneDart = Drone,
		building = Building,
		tanks = Tank,
		Experimental = Experiment,
		standard = Misc
	}
}
