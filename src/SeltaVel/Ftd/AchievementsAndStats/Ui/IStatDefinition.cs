
/*
 * Defines the stat identifiers and a typed contract for reading, setting and incrementing a stat
 * that carries an achievement link.
 */
namespace SeltaVel.Ftd.AchievementsAndStats.Ui
{
	public enum StatNames
	{
		float_time_in_designer,
		float_battle_merits,
		float_dummy,
		/// <summary>
		/// The explicit 100 starts the int_ block, so int_maximum_speed is 101 and int_dummy is
		/// 111, while the float_ entries stay at 0 to 2.
		/// </summary>
		int_planes_destroyed = 100,
		int_maximum_speed,
		int_explosive_damage,
		int_missiles_destroyed,
		int_small_godlies,
		int_large_godlies,
		int_adventure_progression,
		int_commodities_made,
		int_commodities_given,
		int_alpha_strike,
		int_sd_kills,
		int_dummy
	}

	public interface IStatDefinition<T>
	{
		LinkToAchievement AchievementLink { get; set; }

		string ApiName { get; }

		StatNames TheEnum { get; }

		/// <summary>
		/// The bool result sits beside an out value that C# requires every implementation to
		/// assign, even when it returns false.
		/// </summary>
		bool GetCurrentValue(out T stat);

		void SetCurrentValue(T value);

		void Increment(T i);

		string Name { get; }

		string Description { get; }
	}
}
