/*
 * Keeps one Track per trackable target for a single set of filter settings, and creates each track
 * on demand with this collection's averaging times and minimum detection count. The update methods
 * walk every stored track and pair it with the detection record that IDetectionsRestricted returns
 * for the same target. Tracks whose record is missing or whose target is destroyed are removed
 * from the dictionary. Removal, PurgeDead and CleanUp all take a track out before calling its
 * CleanUp.
 */
namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;

    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Localisation.Widgets;

    using UnityEngine;

    /// <summary>
    /// The track collection.
    /// </summary>
    /// <seealso cref="PrototypeSystem" />
    public class TrackCollection : PrototypeSystem
    {
        /// <summary>
        /// The _loc file.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// The construct dictionary.
        /// </summary>
        public ConcurrentDictionary<ITrackable, Track> ConstructDictionary = new ConcurrentDictionary<ITrackable, Track>();

        /// <summary>
        /// Initializes static members of the <see cref="TrackCollection"/> class.
        /// </summary>
        static TrackCollection()
        {
            // Loaded once for the type, so every TrackCollection shares this localisation file.
            _locFile = Loc.GetFile("Modules_Main_Detection_TrackCollection");
        }

        /// <summary>
        /// Gets or sets the mainframe.
        /// </summary>
        public AIMainframe Mainframe { get; set; }

        /// <summary>
        /// Gets or sets the bearing weighting.
        /// </summary>
        [LocalSliderScraped(0, "###Modules_Main_Detection_TrackCollection.Attribute_BearingAveragingTime",
                            "Bearing averaging time {0}s",
                            "The length of time that bearing estimates are averaged over. e.g. if you set this to five then all bearing measurements made in the last five seconds will be used to calculate the current filtered bearing. Low numbers lead to lower latency but higher inaccuracy. High values lead to more accurate measurements against slow targets but larger latencies against faster targets. Old bearing measurements are correct with your current position and enemy speed before being used so you can set this value quite high. 1s should work for most situations.",
                            0f, 10f, 0.1f, 1f)]
        public Var<float> BearingWeighting { get; set; } = new Var<float>(1f);

        /// <summary>
        /// Gets or sets the range weighting.
        /// </summary>
        [LocalSliderScraped(1, "###Modules_Main_Detection_TrackCollection.Attribute_RangeAveragingTime",
                            "Range averaging time {0}s",
                            "The length of time that range estimates are averaged over. e.g. if you set this to five then all range measurements made in the last five seconds will be used to calculate the current filtered range. Low numbers lead to lower latency but higher inaccuracy. High values lead to more accurate measurements against slow targets but larger latencies against faster targets. Old bearing measurements are correct with your current position and enemy speed before being used so you can set this value quite high. 1s should work for most situations.",
                            0f, 10f, 0.1f, 1f)]
        public Var<float> RangeWeighting { get; set; } = new Var<float>(1f);

        /// <summary>
        /// Gets or sets the speed weighting.
        /// </summary>
        [LocalSliderScraped(2, "###Modules_Main_Detection_TrackCollection.Attribute_SpeedAveragingTime",
                            "Speed averaging time {0}s",
                            "The speed is calculated by measuring the change in enemy filtered position over the last 'Speed calculation time' seconds. Higher numbers can ignore fast oscillations in target motion but will not recover well after an enemy turns. 2s should work for most situations.",
                            0f, 10f, 0.1f, 2f)]
        public Var<float> SpeedWeighting { get; set; } = new Var<float>(2f);

        /// <summary>
        /// Gets or sets the minimum measurements.
        /// </summary>
        [LocalSliderScraped(3, "###Modules_Main_Detection_TrackCollection.Attribute_MinimumDetectionPoints",
                            "Minimum detection points {0}",
                            "The minimum number of detection points to use, overriding bearing/range averaging times--this allows using lower averaging times without losing a target or falling back to autodetect when detection rates are low. E.g. if you receive 5 detections per second, set averaging times to 1s, and set this to 10, 2s of detections will be averaged.",
                            0f, 50f, 1f, 10f)]
        public Var<float> MinimumDetectionPoints { get; set; } = new Var<float>(10f);

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackCollection"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public TrackCollection(uint id)
            : base(id)
        {
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            Mainframe = null;

            // ConstructDictionary is set to null at the end of this block, so a second CleanUp
            // call skips it.
            if (ConstructDictionary != null)
            {
                foreach (var t in ConstructDictionary.Values)
                {
                    // Each track gets its own CleanUp before the dictionary drops its references.
                    t.CleanUp();
                }

                ConstructDictionary.Clear();
                ConstructDictionary = null;
            }
        }

        /// <summary>
        /// Purges the dead.
        /// </summary>
        public void PurgeDead()
        {
            // The destroyed entries are collected into a list first, so the removal loop works on
            // a fixed set of keys.
            var deadTracks = ConstructDictionary.Where(t => t.Key.Destroyed).ToList();

            foreach (var track in deadTracks)
            {
                // TryRemove fails when another caller has already removed the key. Only the caller
                // that succeeds cleans the track, so each track is cleaned once.
                if(ConstructDictionary.TryRemove(track.Key, out var tr))
                {
	                tr.CleanUp();
                }
            }
        }

        /// <summary>
        /// Gets the track.
        /// </summary>
        /// <param name="T">The.</param>
        /// <returns>The <see cref="Track"/>.</returns>
        public Track GetTrack(ITrackable T)
        {
            Track track = null;

            // Destroyed targets get no track: the method returns null for them and adds no entry.
            if (!T.Destroyed)
            {
                if (!ConstructDictionary.TryGetValue(T, out track))
                {
                    // A missing track is created with this collection's bearing and range
                    // averaging times, speed estimation time and minimum detection points.
                    track = new Track(T)
                            {
                                BearingAveragingTime = BearingWeighting,
                                RangeAveragingTime = RangeWeighting,
                                VelocityEstimationTime = SpeedWeighting,
                                MinimumDetectionPoints = MinimumDetectionPoints
                            };

                    // If another thread stored a track for the same target first, TryAdd returns
                    // false. The dictionary then keeps that entry, and the caller still receives
                    // the track built here.
                    ConstructDictionary.TryAdd(T, track);
                }
            }

            return track;
        }

        /// <summary>
        /// Gets the track.
        /// </summary>
        /// <param name="i">The i.</param>
        /// <returns>The <see cref="Track"/>.</returns>
        public Track GetTrack(int i)
        {
            // Returning early on an empty dictionary avoids a modulo by zero below.
            if (ConstructDictionary.Count == 0) return null;

            // The index wraps around the track count: with 3 tracks, i = 7 picks the entry at
            // position 1 of the values list.
            return ConstructDictionary.Values.ToList()[i % ConstructDictionary.Count];
        }

        /// <summary>
        /// Updates the filters.
        /// </summary>
        /// <param name="ourPosition">Our position.</param>
        /// <param name="detections">The detections.</param>
        public void UpdateFilters(Vector3 ourPosition, IDetectionsRestricted detections)
        {
            // Feeds each track the detection record for its target, together with our position.
            // MainConstructDetection.GetTrack creates a missing record, and returns null when that
            // module is inactive.
            foreach (var track in ConstructDictionary.Values)
            {
                var traccol = detections.GetTrack(track.Construct);

                if (traccol != null && !traccol.Construct.Destroyed)
                {
                    track.UpdateFilter(traccol, ourPosition);
                }
                else
                {
                    // A track with no record, or whose target is destroyed, is taken out and
                    // cleaned up.
                    if(ConstructDictionary.TryRemove(track.Construct, out var tr))
                    {
	                    tr.CleanUp();

	                    // The loop ends after the first successful removal, so at most one track
	                    // is dropped per call. Tracks after it get no filter update on this call.
	                    break;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the filter velocities.
        /// </summary>
        /// <param name="detections">The detections.</param>
        public void UpdateFilterVelocities(IDetectionsRestricted detections)
        {
            // Uses the same pairing and removal rules as UpdateFilters, but only refreshes each
            // track's velocity estimate, which needs no position of ours.
            foreach (var track in ConstructDictionary.Values)
            {
                var traccol = detections.GetTrack(track.Construct);

                if (traccol != null && !traccol.Construct.Destroyed)
                {
                    track.UpdateFilterVelocities();
                }
                else
                {
                    if (ConstructDictionary.TryRemove(track.Construct, out var tr))
                    {
	                    tr.CleanUp();

	                    // As in UpdateFilters, one removal ends the pass and skips the remaining
	                    // tracks.
	                    break;
                    }
                }
            }
        }
    }
}
