namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;

    using SeltaVel.Common.Modules;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Threading;
    using SeltaVel.Modding;

    using Tracking;

    /// <summary>
    /// The main construct detection.
    /// </summary>
    /// <seealso cref="SeltaVel.Ftd.Constructs.Modules.Main.MainConstructModule" />
    /// <seealso cref="IDetections" />
    /// <seealso cref="IDetectionsRestricted" />
    [ConstructModule(typeof(IDetections), typeof(IDetectionsRestricted))]
    public class MainConstructDetection : MainConstructModule, IDetections, IDetectionsRestricted
    {
        /// <summary>
        /// The _construct dictionary.
        /// </summary>
        private ConcurrentDictionary<ITrackable, TargetTrackCollectionsAndDetections> _constructDictionary = new ConcurrentDictionary<ITrackable, TargetTrackCollectionsAndDetections>();

        /// <summary>
        /// The _filter sets.
        /// </summary>
        private List<TrackCollection> _filterSets = new List<TrackCollection>();

        /// <summary>
        /// Guards access to the filter sets list.
        /// </summary>
        private readonly object _filterSetsLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="MainConstructDetection"/> class.
        /// </summary>
        /// <param name="mainConstruct">The main construct.</param>
        public MainConstructDetection(MainConstruct mainConstruct)
            : base(mainConstruct)
        {
        }

        /// <summary>
        /// Cleans up the specified phase.
        /// </summary>
        /// <param name="phase">The phase.</param>
        protected override void CleanUp(CleanUpPhase phase)
        {
            // After unlinking
            if (phase == CleanUpPhase.Recycle)
            {
                // Filter sets are destroyed before tracks are cleaned, and both fields end null,
                // so later calls after recycle would throw.
                if (_filterSets != null)
                {
                    _filterSets = Aux.DestroyList(_filterSets);
                }

                if (_constructDictionary != null)
                {
                    foreach (var i in _constructDictionary)
                    {
                        i.Value.CleanUpOnDestroy();
                    }

                    _constructDictionary.Clear();
                    _constructDictionary = null;
                }
            }
        }

        /// <summary>
        /// Purges the old.
        /// </summary>
        [ExtraThread("Called from DetectionThread")]
        public void PurgeOld()
        {
            // Runs on the detection thread; the dictionary is concurrent, and _filterSets is
            // copied under its lock, as AddFilterSet and RemoveFilterSet can change it meanwhile.
            if (!Active) return;

            // Dead entries are copied to a list first so removal does not happen while the
            // dictionary is being enumerated.
            var deadTracks = _constructDictionary.Where(t => t.Key.Destroyed).ToList();

            foreach (var track in deadTracks)
            {
                // TryRemove guards against another thread having already removed and cleaned the
                // same entry, so cleanup runs once.
                if(_constructDictionary.TryRemove(track.Key, out var tc))
                {
	                tc.CleanUpOnDestroy();
                }
            }

            List<TrackCollection> filterSets;
            lock (_filterSetsLock) filterSets = _filterSets.ToList();

            foreach (var i in filterSets)
            {
                i.PurgeDead();
            }
        }

        /// <summary>
        /// Gets the track.
        /// </summary>
        /// <param name="constructWeWantATrackFor">The construct we want a track for.</param>
        /// <returns>The <see cref="TargetTrackCollectionsAndDetections"/>.</returns>
        public TargetTrackCollectionsAndDetections GetTrack(ITrackable constructWeWantATrackFor)
        {
            if (!Active) return null;

            // Lookup and add are two steps; if another thread adds the same key first, TryAdd
            // fails and this call returns its own unstored instance.
            if (!_constructDictionary.TryGetValue(constructWeWantATrackFor, out var traccol))
            {
                // create new object

                lock (_filterSetsLock) traccol = new TargetTrackCollectionsAndDetections(constructWeWantATrackFor, _filterSets);

                _constructDictionary.TryAdd(constructWeWantATrackFor, traccol);
            }

            return traccol;
        }

        /// <summary>
        /// Gets track based on an integer id.
        /// </summary>
        /// <param name="i">I.</param>
        /// <returns>The <see cref="TargetTrackCollectionsAndDetections"/>.</returns>
        public TargetTrackCollectionsAndDetections GetTrack(int i)
        {
           
            // The empty check prevents modulo by zero; a negative i would still give a negative
            // index.
            if (!Active || _constructDictionary.Count == 0) return null;

            // Picks by position in a snapshot of values; order follows the dictionary's internal
            // layout, so the same i can return different tracks over time.
            var traccol = _constructDictionary.Values.ToList()[i % _constructDictionary.Count];

            // A destroyed pick is removed and the lookup retried; each retry shrinks the
            // dictionary, so the recursion ends once no destroyed entry is picked or it is empty.
            if (traccol.Construct.Destroyed)
            {
                if(_constructDictionary.TryRemove(traccol.Construct, out var tc))
                {
	                tc.CleanUpOnDestroy();
                }

                return GetTrack(i);
            }

            return traccol;
        }

        /// <summary>
        /// Adds the filter set.
        /// </summary>
        /// <param name="set">The set.</param>
        public void AddFilterSet(TrackCollection set)
        {
            if (!Active) return;

            lock (_filterSetsLock) _filterSets.Add(set);

            // A new filter set is given tracks for all live constructs already known, matching
            // what the constructor does for new constructs.
            foreach (var key in _constructDictionary.Keys)
            {
                if(key != null && !key.Destroyed)
                    set.GetTrack(key);
            }
        }

        /// <summary>
        /// Removes the filter set.
        /// </summary>
        /// <param name="set">The set.</param>
        public void RemoveFilterSet(TrackCollection set)
        {
            if (!Active) return;

            // Removing a set leaves its tracks in place; the set itself is not cleaned up here.
            lock (_filterSetsLock) _filterSets.Remove(set);
        }
    }
}
