namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The key that the enemy spawner sorts its list of designs by.
	/// </summary>
	public enum SortDesignBy
	{
		Name,
		Alphabetical,
		Cost,
		Materials,
		Volume,
		Difficulty,
		DifficultyMetric,
		Adventure,
		MaxSpeed,
		TopSpeed,
		Firepower,
		TotalFirepower,
		AirFirepower,
		SeaFirepower,
		FirepowerVsAir,
		FirepowerVsGround
	}
}
