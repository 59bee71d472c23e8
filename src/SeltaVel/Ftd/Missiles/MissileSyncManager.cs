/*
 * Tracks one shared missile-age value that other code reads through GetSyncingAge. Update passes
 * each time step to a delayed caller on which DetermineSyncAge is registered with a period of 1,
 * so the value is refreshed through that caller rather than computed on every read.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles
{
    public class MissileSyncManager
    {
        public static MissileSyncManager Instance { get {
                // The single instance is created on first access and reused after that.
                return _instance ?? (_instance = new MissileSyncManager());
            } }
        private static MissileSyncManager _instance = null;

        /// <summary>
        /// Starts at the same 1000 used when there are too few missiles, so reads before the first
        /// refresh match that case.
        /// </summary>
        private float _syncAge = 1000f;
        private int _missilesToSync = 20;
        private DelayedFunctionCaller<ITimeStep> _fnCaller = new DelayedFunctionCaller<ITimeStep>();

        private MissileSyncManager() {
            _fnCaller.Add(new DelayedFunction<ITimeStep>()
            {
                FunctionToCall = DetermineSyncAge,
                Period = 1f,
            });
        }

        public void Update(ITimeStep t)
        {
            _fnCaller.PassageOfTIme(t);
        }

        public void DetermineSyncAge(ITimeStep dt)
        {
            if (Objects.Instance.Missiles.Count < _missilesToSync)
            {
                _syncAge = 1000f;
            }
            else
            {
                // With 25 missiles this reads TimeSinceLaunch from the entry at index 5, the 20th
                // from the end; the next line keeps the result at 1.5 or above.
                _syncAge = Objects.Instance.Missiles.Objects[Objects.Instance.Missiles.Count - _missilesToSync].TimeSinceLaunch;
                _syncAge = Mathf.Max(_syncAge, 1.5f);
            }
        }

        public float GetSyncingAge()
        {
            return _syncAge;
        }
    }
}
