/*
 * Runs a construct's local weapon controllers and registered weapons as a thread-pool job in the
 * first game phase. Perform is guarded by a latch so only one pass runs at a time, and it holds
 * the controller store lock throughout. Inside that lock it re-adds controllers on a game-time
 * ticker, gives aim orders, runs each weapon's fixed update under this module's lock, then fires
 * unless this is a network client. Weapons are added and removed under the same module lock, so
 * those calls can come from other threads.
 */
using System.Collections.Generic;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Blocks.Ai;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using SeltaVel.Ftd.Weapons;

[ConstructModule(typeof(ILwcProcessing), typeof(ILwcProcessingRestricted))]
public class LwCsProcessing : MainConstructModule, ILwcProcessing, IThreadTask
{
    /// <summary>
    /// Neither property asks the pool to finish this job at the end of a phase or frame.
    /// </summary>
    public virtual bool HasToBeFinishedAtTheEndOfThePhase { get { return false; } }
    public virtual bool HasToBeFinishedAtTheEndOfTheFrame{ get { return false; } }

    private readonly object LOCK = new object();

    private List<ConstructableWeapon>
        _weapons = new List<ConstructableWeapon>();
    
    public void AddWeapon(ConstructableWeapon weapon)
    {
        lock (LOCK) _weapons.Add(weapon);
    }

    public void RemoveWeapon(ConstructableWeapon weapon)
    {
        lock (LOCK) _weapons.Remove(weapon);
    }

    /// <summary>
    /// Interval of 1 in game time that paces how often Perform calls ReAdd.
    /// </summary>
    private readonly ITicker _addTicker = new Ticker_GameTime(1f);


    public LwCsProcessing(MainConstruct c) : base(c)
    {
    }

    public override void LinkUpExternallyPriorToBlocksInitialising()
    {
        GameEvents.Pool.Phases[0].AddJob(this);
    }

    protected override void CleanUp(CleanUpPhase phase)
    {
        if (phase == CleanUpPhase.PreAssembly)
        {
            GameEvents.Pool.Phases[0].RemoveJob(this);
        }
        else
        {
            // Any phase other than PreAssembly releases the weapon list entirely, so the module
            // must not be used afterwards.
            _weapons.Clear();
            _weapons.TrimExcess();
            _weapons = null;
        }
    }
    
    /// <summary>
    /// Allows one Perform pass at a time: a call that cannot join returns at once, and Finished in
    /// the finally block releases the latch even if a step throws.
    /// </summary>
    readonly JoinedLatch _joinedLatch = new JoinedLatch();

    private void Aim(ITimeStep dt, List<AiWeaponControlBlock> controllers)
    {
        // The profiling start time is taken only when profiling is active and is 0 otherwise.
        float profileStart = P.Active ? AbstractModule<AiProfiler>.Instance.LwcAim.Start() : 0;
        for (var i = 0; i < controllers.Count; i++)
        {
            var controller = controllers[i];
            if (controller.IsAlive)
            {
                controller.GiveAllAimOrders();
            }
        }
        if (P.Active) AbstractModule<AiProfiler>.Instance.LwcAim.Finish(profileStart);
    }

    private void Fire(ITimeStep dt, List<AiWeaponControlBlock> controllers)
    {
        var profileStart = P.Active ? AbstractModule<AiProfiler>.Instance.LwcFire.Start() : 0;
        for (var i = 0; i < controllers.Count; i++)
        {
            var controller = controllers[i];
            if (controller.IsAlive)
            {
                controller.FixedFire();
            }
        }
        AbstractModule<AiProfiler>.Instance.LwcFire.Finish(profileStart);
    }

    private void ReAdd(List<AiWeaponControlBlock> controllers)
    {
        for (var i = 0; i < controllers.Count; i++)
        {
            var controller = controllers[i];
            if (controller.IsAlive)
            {
                controller.ReAdd();
            }
        }   
    }
    
    public void Perform(ITimeStep dt)
    {
        // Skips all work while the module is inactive.
        if (!Active) return;
        if (!_joinedLatch.NotJoinedThenJoin())
            return;

        try
        {
            var controllers = _construct.iBlockTypeStorage.LocalWeaponControllerStore.Blocks;

            // Holding the store lock for the whole pass keeps re-adding, aiming, weapon updates
            // and firing in one critical section with anything else that takes this lock.
            lock (_construct.iBlockTypeStorage.LocalWeaponControllerStore.LOCK)
            {
                if (_addTicker.CheckAndReset())
                {
                    ReAdd(controllers);
                }

                Aim(dt, controllers);

                lock (LOCK)
                {
                    for (int i = 0; i < _weapons.Count; i++)
                    {
                        _weapons[i].RunFixedUpdate(dt);
                    }
                }

                // Firing is skipped on network clients, while aiming and weapon updates still run
                // there.
                if (Net.NetworkType != NetworkType.Client)
                {
                    Fire(dt, controllers);
                }
            }
        }
        finally
        {
            _joinedLatch.Finished();
        }
    }
}
