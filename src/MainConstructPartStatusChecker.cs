/*
 * Runs a construct's part status checks as a job in the last phase of the shared pool; the job is
 * added after blocks initialise and removed in the main clean-up phase. Each Perform call forwards
 * to the status handler on two game-time tickers. Selection calls pass through with the real time
 * since start-up and whether build mode is on for this construct, and block registration simply
 * delegates to the handler.
 */
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Modding;

[ConstructModule(typeof(IPartStatus), typeof(IPartStatusRestricted))]
public class MainConstructPartStatusChecker : MainConstructModule, IPartStatus, IPartStatusRestricted, IStatusHandler, IRestrictedModuleInterface, IFullModuleInterface, IThreadTask
{
	/// <summary>
	/// Both completion flags report false, so the pool is not told to finish this job by the end of
	/// the phase or frame.
	/// </summary>
	public virtual bool HasToBeFinishedAtTheEndOfThePhase
	{
		get
		{
			return false;
		}
	}

	public virtual bool HasToBeFinishedAtTheEndOfTheFrame
	{
		get
		{
			return false;
		}
	}

	private StatusHandler Handler = new StatusHandler();

	private ITicker _one = new Ticker_GameTime(1f);

	private ITicker _five = new Ticker_GameTime(5f);

	//Ctor
	public MainConstructPartStatusChecker(MainConstruct c) : base(c)
	{
	}

	public override void LinkUpExternallyAfterBlocksInitialising()
	{
		base.LinkUpExternallyAfterBlocksInitialising();
		GameEvents.Pool.LastPhase.AddJob<MainConstructPartStatusChecker>(this);
	}

	protected override void CleanUp(CleanUpPhase phase)
	{
		if (phase == CleanUpPhase.Main)
		{
			GameEvents.Pool.LastPhase.RemoveJob(this);
			return;
		}
		if (phase == CleanUpPhase.Destroy)
		{
			this.Handler.CleanUp();
			this.Handler = null;
		}
	}

	public void Perform(ITimeStep dt)
	{
		// The two tickers are independent, so both handler calls can run in the same Perform call.
		if (this._one.CheckAndReset())
		{
			this.OncePerSecond(dt);
		}
		if (this._five.CheckAndReset())
		{
			this.FivePerSecond(dt);
		}
	}

	private void OncePerSecond(ITimeStep dt)
	{
		this.Handler.RunOncePerSecond(this.IsBuildingOn);
	}

	private bool IsBuildingOn
	{
		get
		{
			// The build singleton is null-checked first, so this reads false whenever there is no
			// build singleton.
			return cBuild.GetSingleton() != null && cBuild.GetSingleton().IsBuildingOn(this._construct);
		}
	}

	private void FivePerSecond(ITimeStep dt)
	{
		this.Handler.Run5PerSecond((double)GameTimer.Instance.RealTimeSinceStartUpCache, this.IsBuildingOn);
	}

	public void NodeSelected(object node, IFlagState optionalGoverner, IEnumerable<IFlagState> components, int count)
	{
		this.Handler.NodeSelected((double)GameTimer.Instance.RealTimeSinceStartUpCache, node, optionalGoverner, components, count, this.IsBuildingOn);
	}

	public void PartSelected(IFlagState part, bool mustHighlightBlock = true)
	{
		this.Handler.PartSelected((double)GameTimer.Instance.RealTimeSinceStartUpCache, part, this.IsBuildingOn, mustHighlightBlock);
	}

	public void RegisterCheckableBlock(ICheckState toAdd)
	{
		this.Handler.RegisterCheckableBlock(toAdd);
	}

	public void UnregisterCheckableBlock(ICheckState toRemove)
	{
		this.Handler.UnregisterCheckableBlock(toRemove);
	}
}
