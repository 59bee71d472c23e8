/*
 * Runs one DamageTestCase. Run works only from Idle: it hooks the per-frame update and spawns the
 * Uut and then each damager. Once the test's time is up, EndRun unhooks the update and has the Uut
 * record its final stats.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Game.Pools;
using UnityEngine;

namespace SeltaVel.Ftd.DamageTesting
{
    public class DamageTestFramework
    {
        public DamageTestCase TheTest { get; }

        TestState State = TestState.Idle;

        public DamageTestFramework(DamageTestCase theTest)
        {
            TheTest = theTest;
        }
        
        public void Run()
        {
            if (State == TestState.Idle)
            {
                State = TestState.Running;
                
                GameEvents.UpdateEvent.RegWithEvent(WhileRunning);

                TheTest.Uut.Spawn();
                TheTest.Damagers.DamagerList.ForEach(t=>t.Spawn());
            }
        }

        void WhileRunning(ITimeStep t)
        {
            // Elapsed time counts from the test case's StartTime, created with the test case, not
            // from the call to Run.
            if (TheTest.StartTime.Since > TheTest.TestTime)
            {
                EndRun();
            }
        }

        void EndRun()
        {
            State = TestState.Idle;

            GameEvents.UpdateEvent.UnregWithEvent(WhileRunning);

            TheTest.Uut.End();
        }
    }
}
