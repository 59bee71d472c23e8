/*
 * Each fixed update, projects the subconstructs that need it onto the main construct's block
 * array. ProjectionUpdate gathers every subconstruct below the main construct, keeps those whose
 * CheckIfToProject is true, and sums their block counts. Below 800 blocks it projects them on the
 * calling thread. Otherwise it sorts them largest first, gives each to the currently lightest of
 * three worker threads, wakes every thread and waits up to five seconds for all finish events. The
 * pool and its events are static, so every instance shares them; they are created once in the
 * static constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SeltaVel.Ai;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

[ConstructModule(typeof (IProjector), typeof (IProjectorRestricted))]
public class MainConstructSubConstructsProjection : MainConstructModule
{
  /// <summary>
  /// Scratch lists reused by every update and cleared before they are filled.
  /// </summary>
  private List<SubConstruct> AllSubConstructs = new List<SubConstruct>();
  private List<SubConstruct> AllMovedSubConstructs = new List<SubConstruct>();
  /// <summary>
  /// Block total of the projected subconstructs at or above which the work goes to the threads.
  /// </summary>
  private const int NB_BLOCKS_BEFORE_THREADING = 800;
  private static readonly MainConstructSubConstructsProjection.ProjectionThread[] m_ProjectionThreads;
  /// <summary>
  /// Finish events of the pool in thread order, passed to WaitHandle.WaitAll.
  /// </summary>
  private static readonly EventWaitHandle[] m_AllFinishedEvents;
  private static readonly MainConstructSubConstructsProjection.SubConstructsComparer m_StandardComparer = new MainConstructSubConstructsProjection.SubConstructsComparer();

  static MainConstructSubConstructsProjection()
  {
    MainConstructSubConstructsProjection.m_ProjectionThreads = new MainConstructSubConstructsProjection.ProjectionThread[3];
    MainConstructSubConstructsProjection.m_AllFinishedEvents = new EventWaitHandle[MainConstructSubConstructsProjection.m_ProjectionThreads.Length];
    for (int index = 0; index < MainConstructSubConstructsProjection.m_ProjectionThreads.Length; ++index)
    {
      MainConstructSubConstructsProjection.m_ProjectionThreads[index] = new MainConstructSubConstructsProjection.ProjectionThread();
      MainConstructSubConstructsProjection.m_AllFinishedEvents[index] = MainConstructSubConstructsProjection.m_ProjectionThreads[index].FinishEvent;
    }
  }

  public MainConstructSubConstructsProjection(MainConstruct C)
    : base(C)
  {
  }

  public override void LinkUpExternallyAfterBlocksInitialising()
  {
    base.LinkUpExternallyAfterBlocksInitialising();
    this._construct.Scheduler.RegisterForFixedUpdateThree(new Action<ITimeStep>(this.ProjectionUpdate));
  }

  protected override void CleanUp(CleanUpPhase phase)
  {
    if (phase != CleanUpPhase.CheckCleanUpReady)
      return;
    // A new delegate for the same instance method compares equal, so this removes the one
    // registered earlier.
    this._construct.Scheduler.UnregisterForFixedUpdateThree(new Action<ITimeStep>(this.ProjectionUpdate));
  }

  public void ProjectionUpdate(ITimeStep dt)
  {
    if (P.Active)
      AbstractModule<ProjectionProfile>.Instance.BlockProjection.Start();
    this.AllSubConstructs.Clear();
    this._construct.AllBasicsRestricted.GetSubConstructsBelowUs(this.AllSubConstructs);
    this.AllMovedSubConstructs.Clear();
    int candidateIndex = 0;
    while (candidateIndex < this.AllSubConstructs.Count)
    {
      if (this.AllSubConstructs[candidateIndex].Projection.CheckIfToProject())
        this.AllMovedSubConstructs.Add(this.AllSubConstructs[candidateIndex]);
      ++candidateIndex;
    }
    int movedBlockCount = 0;
    int countedIndex = 0;
    while (countedIndex < this.AllMovedSubConstructs.Count)
      movedBlockCount += this.AllMovedSubConstructs[countedIndex++].AllBasicsRestricted.AliveAndDead.Count;
    if (movedBlockCount < MainConstructSubConstructsProjection.NB_BLOCKS_BEFORE_THREADING)
    {
      try
      {
        int movedIndex = 0;
        while (movedIndex < this.AllMovedSubConstructs.Count)
          this.AllMovedSubConstructs[movedIndex++].Projection.ProjectToMainArray();
      }
      catch (Exception ex)
      {
        AdvLogger.LogException("Threadless SubConstruct projection exception:", ex, LogOptions.All);
      }
    }
    else
    {
      // Largest first, then greedy: each subconstruct goes to slot 0, and re-sorting by weight
      // puts the lightest thread in slot 0. Example: 500, 300, 200, 100 blocks give weights 500,
      // 300, 200, then the 100 joins the 200 thread.
      this.AllMovedSubConstructs.Sort((IComparer<SubConstruct>) MainConstructSubConstructsProjection.m_StandardComparer);
      int movedIndex = 0;
      while (movedIndex < this.AllMovedSubConstructs.Count)
      {
        MainConstructSubConstructsProjection.m_ProjectionThreads[0].AddSubConstruct(this.AllMovedSubConstructs[movedIndex]);
        Array.Sort<MainConstructSubConstructsProjection.ProjectionThread>(MainConstructSubConstructsProjection.m_ProjectionThreads);
        ++movedIndex;
      }
      // Every thread is started, even one with no work, because WaitAll needs all finish events
      // set.
      foreach (MainConstructSubConstructsProjection.ProjectionThread projectionThread in MainConstructSubConstructsProjection.m_ProjectionThreads)
        projectionThread.StartProjection();
      WaitHandle[] allFinishedEvents = MainConstructSubConstructsProjection.m_AllFinishedEvents;
      // After 5000 ms the update only logs and continues.
      if (!WaitHandle.WaitAll(allFinishedEvents, 5000))
        AdvLogger.LogError("At least one of the SubConstruct projection thread hasn't finished in time", LogOptions.All);
    }
    this._construct.FullMaxBoundingBoxUpdate();
    if (!P.Active)
      return;
    AbstractModule<ProjectionProfile>.Instance.BlockProjection.Finish(-1f);
  }

  public class SubConstructsComparer : IComparer<SubConstruct>
  {
    public int Compare(SubConstruct SubC1, SubConstruct SubC2)
    {
      if (SubC1 == null)
      {
        if (SubC2 == null)
          return 0;
        return 1;
      }
      if (SubC2 == null)
        return -1;
      // Negated so larger block counts sort first; nulls sort last.
      return -SubC1.AllBasicsRestricted.AliveAndDead.Count.CompareTo(SubC2.AllBasicsRestricted.AliveAndDead.Count);
    }
  }

  public class ProjectionThread : IComparable<MainConstructSubConstructsProjection.ProjectionThread>
  {
    private Thread m_Thread = (Thread) null;
    /// <summary>
    /// Auto-reset events release one wait per Set and reset, so one wake runs one batch.
    /// </summary>
    private EventWaitHandle m_WakeUpEvent = (EventWaitHandle) new AutoResetEvent(false);
    private EventWaitHandle m_FinishEvent = (EventWaitHandle) new AutoResetEvent(false);
    private bool m_bKillThread = false;
    private readonly List<SubConstruct> m_SubConstructsToProject = new List<SubConstruct>();
    private int m_Weight = 0;
    private bool m_IsFinished = true;

    public ProjectionThread()
    {
      this.m_Thread = new Thread(new ThreadStart(this.ComputationLoop));
      this.m_Thread.Name = "Projection Thread";
      this.m_Thread.Start();
      GameEvents.GameQuit.RegWithEvent(new Action(this.Kill), false);
    }

    /// <summary>
    /// Orders threads by pending block count; a null other thread counts as smaller.
    /// </summary>
    public int CompareTo(MainConstructSubConstructsProjection.ProjectionThread OtherThread) => OtherThread == null ? 1 : this.m_Weight.CompareTo(OtherThread.m_Weight);

    public EventWaitHandle FinishEvent => this.m_FinishEvent;

    public int Weight => this.m_Weight;

    public bool IsFinished => this.m_IsFinished;

    public void Kill()
    {
      this.m_bKillThread = true;
      // The barrier publishes the kill flag before the wake, so the woken loop sees it and exits.
      Thread.MemoryBarrier();
      this.m_WakeUpEvent.Set();
      // Waits for the woken thread to leave: this runtime cannot abort a thread (Abort throws).
      this.m_Thread.Join();
      GC.ReRegisterForFinalize(this.m_WakeUpEvent);
      // The handles are closed only after Join returns.
      this.m_WakeUpEvent.Close();
      this.m_WakeUpEvent = (EventWaitHandle) null;
      GC.ReRegisterForFinalize(this.m_FinishEvent);
      this.m_FinishEvent.Close();
      this.m_FinishEvent = (EventWaitHandle) null;
    }

    /// <summary>
    /// The list is not locked; additions rely on the worker waiting on the wake event.
    /// </summary>
    public void AddSubConstruct(SubConstruct TheSubConstructToAdd)
    {
      this.m_SubConstructsToProject.Add(TheSubConstructToAdd);
      this.m_Weight += TheSubConstructToAdd.AllBasicsRestricted.AliveAndDead.Count;
    }

    public void StartProjection()
    {
      this.m_IsFinished = false;
      // A killed thread is not woken; its finish event is set directly so WaitAll still returns.
      if (!this.m_bKillThread)
        this.m_WakeUpEvent.Set();
      else
        this.m_FinishEvent.Set();
    }

    private void ComputationLoop()
    {
      // The outer loop restarts the wait loop after a caught exception, so one failure does not
      // end the thread.
      while (!this.m_bKillThread)
      {
        try
        {
          while (!this.m_bKillThread)
          {
            // Waits until StartProjection or Kill sets the wake event.
            this.m_WakeUpEvent.WaitOne();
            if (this.m_bKillThread)
              break;
            foreach (SubConstruct subConstructToProject in this.m_SubConstructsToProject)
              subConstructToProject.Projection.ProjectToMainArray();
            // Work state is reset before Finish is set, so once WaitAll returns the thread is
            // empty with weight 0.
            this.m_IsFinished = true;
            this.m_SubConstructsToProject.Clear();
            this.m_Weight = 0;
            this.m_FinishEvent.Set();
          }
        }
        catch (ThreadAbortException)
        {
          AdvLogger.LogInfo("SubConstruct Projection Thread aborted", LogOptions.None);
        }
        catch (Exception ex)
        {
          // Finish is set even after an error so the main thread's wait can't hang. The list and
          // weight are cleared in that case too.
          this.m_SubConstructsToProject.Clear();
          this.m_Weight = 0;
          this.m_FinishEvent.Set();
          AdvLogger.LogException("SubConstruct Projection Thread exception.", ex, LogOptions.All);
        }
      }
    }
  }
}
