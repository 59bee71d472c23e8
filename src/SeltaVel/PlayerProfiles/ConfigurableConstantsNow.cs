using System;
using System.Collections.Generic;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The game rule constants in force now: the initial configuration (the world's) with each
	/// modifier (the instance's, then the player's) laid over it in turn. Code that keeps hold of
	/// an attribute from FinalConstants sees it change when the set is recalculated.
	/// </summary>
	public class ConfigurableConstantsNow
	{
		private static ConfigurableConstantsNow _instance;

		public static ConfigurableConstantsNow Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ConfigurableConstantsNow();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Makes the configuration to start from; null starts from the defaults.
		/// </summary>
		public Func<GameConstantsConfiguration> InitialConfigurationCreator;

		/// <summary>
		/// Each makes a configuration whose set constants override the ones before; one may return
		/// null to change nothing.
		/// </summary>
		public List<Func<GameConstantsConfiguration>> ConfigurationModifiers = new List<Func<GameConstantsConfiguration>>();

		public GameConstantsConfiguration FinalConstants { get; } = new GameConstantsConfiguration();

		public void RecalculateTheFinalSetOfAttributes()
		{
			FinalConstants.ResetAll();
			if (InitialConfigurationCreator != null)
			{
				GameConstantsConfiguration initial = InitialConfigurationCreator();
				if (initial != null)
				{
					FinalConstants.ApplyModified(initial);
				}
			}
			foreach (Func<GameConstantsConfiguration> modifier in ConfigurationModifiers)
			{
				GameConstantsConfiguration modification = modifier();
				if (modification != null)
				{
					FinalConstants.ApplyModified(modification);
				}
			}
		}
	}
}
