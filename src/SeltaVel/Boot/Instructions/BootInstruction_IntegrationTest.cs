/*
 * Runs one integration test and is polled until it finishes. The first call builds a runner from
 * the user id and the profile's author name, opens its UI, starts the test, and keeps the manager
 * and the current run. Each later call returns InProgress while the manager is still running. Once
 * it stops, the call records a pass or fail output for the test type and returns Done.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Examples.IntegrationTests;
using SeltaVel.Boot.OutputLogs;

namespace SeltaVel.Boot.Instructions
{
    public class BootInstruction_IntegrationTest : AbstractBootInstruction
    {
        public Type TestType { get; set; } = null;

        public BootInstruction_IntegrationTest(Type theType)
        {
            TestType = theType;
        }
        
        private IntegrationTestManager _manager;

        private RunData _runData;
        
        public override InstructionState Run()
        {
            // A null _manager marks the first call, so setup runs once and later calls only poll.
            if (_manager == null)
            {
                CreatorDetails stamp = ProfileManager.Instance.GetModule<MProgression_Ftd>().GetAuthorStamp();
             
                Runner runner = new Runner(
                    OmnipresentOptionsManager.Instance.Options.UniqueUserId,
                    stamp.CreatorReadableName);

                IntegrationTestRunnerUi ui = new IntegrationTestRunnerUi(runner);
                ui.ActivateGui();
                
                runner.RunTest(TestType);

                _manager = runner.TestManager;

                // The run is read right after RunTest, so its Result is still at hand after the
                // manager finishes.
                _runData = _manager.CurrentRun;

            }

            if (_manager.CurrentlyRunning)
            {
                return InstructionState.InProgress;
            }
            
            // Only TestCompletion.Passed counts as a pass; every other result is written as a
            // fail.
            GameOutputWriter.AddOutput(new GameOutput_IntegrationTest(TestType,
                _runData.Result == TestCompletion.Passed));
            
            return InstructionState.Done;
        }
    }
}
