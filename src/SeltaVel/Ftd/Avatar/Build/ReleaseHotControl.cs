/*
 * Watches GUIUtility.hotControl on each Run call and releases a control that has stayed hot for
 * more than 50 calls in a row, logging the release. When hotControl goes back to zero, the watcher
 * resets. After it releases a control, it does not count that id again until a different id or
 * zero shows up.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build
{
    public class ReleaseHotControl
    {
        public enum Phase
        {
            Counting,
            Done
        }

        /// <summary>
        /// Starts as Done with _control 0, so the first nonzero hot control enters the else branch
        /// and begins counting.
        /// </summary>
        private Phase _phase = Phase.Done;

        public void Run()
        {
            int hotControl = GUIUtility.hotControl;
            if (hotControl == 0)
            {
                _phase = Phase.Done;
                _count = 0;
                _control = 0;
            }
            else if (hotControl == _control)
            {
                if (_phase == Phase.Counting)
                {
                    // Release comes on the 51st consecutive call that sees the same id.
                    _count += 1;
                    if (_count > 50)
                    {
                        GUIUtility.hotControl = 0;
                        _phase = Phase.Done;
                        AdvLogger.LogError(
                            $"Inventory UI stuck on control {hotControl}. Unsticking.");
                    }
                }
            }
            else
            {
                _control = hotControl;
                _count = 0;
                _phase = Phase.Counting;
            }
        }

        private int _control = 0;
        private int _count = 0;
    }
}
