using SeltaVel.Core.Enumerations;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Planets.Instances.CustomCode
{
	/// <summary>
	/// Hooks an instance implementation supplies: start, begin and exit events, loading and saving
	/// of misc serialisation data, launch screen population, difficulty selection, pre-load
	/// callbacks and settings sync.
	/// </summary>
	public interface IInstanceCustomCode
	{
		void OnStart();
		void AfterLoad(MiscDataSerialisation serialisation);
		void PriorToSave(MiscDataSerialisation serialisation);
		void PopulateCampaignLaunchUiScreen(ConsoleUiScreen screen, bool isFresh);
		void OnExit();
		void DifficultySelected(DifficultySettings difficulty, bool runtimeChange);
		void BeforeInstanceLoadedForFirstTime();
		void BeforeInstanceLoadedEveryTime();
		/// <summary>
		/// Takes serialisation data, unlike the two parameterless pre-load hooks above it.
		/// </summary>
		void LoadBeforeInstanceLoaded(MiscDataSerialisation serialisation);
		void Begin();
		void SyncSettings(MiscDataSerialisation sync);
	}
}
