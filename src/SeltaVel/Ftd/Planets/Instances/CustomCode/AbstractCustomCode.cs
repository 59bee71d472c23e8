using SeltaVel.Core.Enumerations;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Planets.Instances.CustomCode
{
	/// <summary>
	/// Base of an instance's custom script: every hook does nothing unless the script overrides
	/// it, so a script only writes the hooks it needs.
	/// </summary>
	public abstract class AbstractCustomCode : IInstanceCustomCode
	{
		public virtual void OnStart()
		{
		}

		public virtual void AfterLoad(MiscDataSerialisation serialisation)
		{
		}

		public virtual void PriorToSave(MiscDataSerialisation serialisation)
		{
		}

		public virtual void PopulateCampaignLaunchUiScreen(ConsoleUiScreen screen, bool isFresh)
		{
		}

		public virtual void OnExit()
		{
		}

		public virtual void DifficultySelected(DifficultySettings difficulty, bool runtimeChange)
		{
		}

		public virtual void BeforeInstanceLoadedForFirstTime()
		{
		}

		public virtual void BeforeInstanceLoadedEveryTime()
		{
		}

		public virtual void LoadBeforeInstanceLoaded(MiscDataSerialisation serialisation)
		{
		}

		public virtual void Begin()
		{
		}

		public virtual void SyncSettings(MiscDataSerialisation sync)
		{
		}
	}
}
