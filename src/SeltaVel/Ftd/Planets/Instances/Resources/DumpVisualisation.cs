/*
 * Shows a pooled loot-beam object above each world resource dump near the camera, refreshed on
 * every LateUpdate. The singleton registers its event handlers when first built, and each frame
 * decides from the graphics option and the instance header whether beams may be shown at all. Live
 * beams sit in RegisteredBeams keyed by dump id, and beams that are taken away are hidden and
 * queued in DisabledBeams for reuse rather than destroyed. A scene change, or a frame where beams
 * are not allowed, moves every live beam back into the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.Loot;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
    public class DumpVisualisation
    {
        /// <summary>
        /// The constructor is private and only called here, so the first read of Instance is what
        /// hooks the LateUpdate and SceneChange handlers.
        /// </summary>
        public static DumpVisualisation Instance { get { return _instance ?? (_instance = new DumpVisualisation()); } }

        readonly MGraphicOptions_Ftd _options;

        DumpVisualisation()
        {
            _options = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();

            // TearDown clears _instance, so the next read of Instance builds a new object and
            // registers its handlers again.
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Fourth, TearDown);

            GameEvents.LateUpdate.RegWithEvent(EnsureCloseDumpsAreMarked);
            GameEvents.SceneChange.RegWithEvent(OnSceneChangeRemoveDumps);
        }

        /// <summary>
        /// Hides every live beam and returns it to the pool. The dictionary is cleared only after
        /// the loop, because clearing it while enumerating would throw. Setting _inDisabledState
        /// stops the disallowed branch of EnsureCloseDumpsAreMarked from repeating this on every
        /// frame.
        /// </summary>
        void OnSceneChangeRemoveDumps()
        {
            foreach (KeyValuePair<int, LootBeam> beamKeyPair in RegisteredBeams)
            {
                LootBeam beam = beamKeyPair.Value;
                DisabledBeams.Enqueue(beam);
                beam.Hide();
            }
            RegisteredBeams.Clear();
            _inDisabledState = true;
        }

        void TearDown()
        {
            _instance = null;

            GameEvents.LateUpdate.UnregWithEvent(EnsureCloseDumpsAreMarked);
            GameEvents.SceneChange.UnregWithEvent(OnSceneChangeRemoveDumps);
        }

        public void EnsureCloseDumpsAreMarked()
        {
            // With EnableIfIdleOrMultiplayer, any one of three cases allows beams: the battle
            // orchestrator is idle, the header is a single-player mission or adventure, or it is a
            // multiplayer map with designer options off. Disabled leaves the flag false, and an
            // unlisted enum value throws.
            bool alwaysAllowed = false;
            switch (_options.LootBeamDisplayMode)
            {
                case LootBeamMode.Disabled:
                    break;
                case LootBeamMode.EnableIfIdleOrMultiplayer:
                    if (BattleOrchestrator.Idle)
                        alwaysAllowed = true;
                    if (InstanceSpecification.i.Header.IsSinglePlayerMission || InstanceSpecification.i.Header.IsAdventure)
                        alwaysAllowed = true;
                    if (InstanceSpecification.i.Header.IsMultiplayerMap)
                    {
                        if (InstanceSpecification.i.Header.CommonSettings.DesignerOptions == DesignerOptions.Off)
                            alwaysAllowed = true;
                    }
                    break;
                case LootBeamMode.AlwaysEnabled:
                    alwaysAllowed = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (alwaysAllowed)
            {
                // Clearing the flag lets the next disallowed frame run the hide pass once.
                _inDisabledState = false;
                Vector3d pos = Constants.Get.CamData.GlobalPosition.GetCoord().UniversalPosition;

                List<WorldResourceDump> dumps = InstanceSpecification.i.ResourceZones.Dumps;

                // 5000 squared is 25,000,000, so comparing squared distances gives a 5000-unit
                // cutoff without a square root.
                double squareCutoff = 5000d * 5000d;

                foreach (WorldResourceDump worldResourceDump in dumps)
                {
                    // A dump beyond the cutoff loses its beam if it has one. A dump inside the
                    // cutoff gets a beam, pooled or new, and has its scale and colour refreshed
                    // every frame.
                    if ((worldResourceDump.WorldPosition - pos).sqrMagnitudeNoY > squareCutoff)
                    {
                        LootBeam beam = null;
                        if (GetBeam(worldResourceDump.Id.Id, out beam))
                            RemoveBeam(worldResourceDump.Id.Id, beam);
                    }
                    else
                    {
                        LootBeam beam = null;
                        if (!GetBeam(worldResourceDump.Id.Id, out beam))
                            AddBeam(worldResourceDump.Id, worldResourceDump.WorldPosition, out beam);
                        UpdateBeamForDump(worldResourceDump, beam);
                    }
                }

                // This second pass removes beams whose dump id is no longer in the dump list. Keys
                // are gathered first because RemoveBeam changes the dictionary, which cannot
                // happen during enumeration. The list is only allocated when something needs
                // removing.
                List<KeyValuePair<int, LootBeam>> toRemove = null;

                foreach (KeyValuePair<int, LootBeam> keyPair in RegisteredBeams)
                {
                    if (!dumps.Any(t => t.Id.Id == keyPair.Key))
                    {
                        if (toRemove == null)
                            toRemove = new List<KeyValuePair<int, LootBeam>>();
                        toRemove.Add(keyPair);
                    }
                }

                if (toRemove != null)
                {
                    foreach (KeyValuePair<int, LootBeam> lootBeam in toRemove)
                        RemoveBeam(lootBeam.Key, lootBeam.Value);
                }
            }
            else
            {
                // Only runs on the first disallowed frame after beams were allowed.
                if (!_inDisabledState)
                    OnSceneChangeRemoveDumps();
            }
        }

        /// <summary>
        /// Scale is quantity^0.3, so 1000 gives about 7.94 and 100000 about 31.6. The colour bands
        /// use strict greater-than, so exactly 1000 falls into the last band.
        /// </summary>
        void UpdateBeamForDump(WorldResourceDump dump, LootBeam beam)
        {
            float material = dump.Material.fQuantity;

            beam.SetScale(Mathf.Pow(material, 0.3f));

            if (material > 100000f)
                beam.Color(new Color32(145, 30, 204, 255));
            else if (material > 10000f)
                beam.Color(new Color32(255, 142, 0, 255));
            else if (material > 1000f)
                beam.Color(new Color32(94, 255, 59, 255));
            else
                beam.Color(new Color32(255, 255, 255, 255));
        }

        /// <summary>
        /// Lifts y to at least DumpBeamMinimumHeight. Position is set only here, so later frames
        /// update scale and colour but not placement.
        /// </summary>
        void AddBeam(ObjectId dumpId, Vector3d universalPosition, out LootBeam beam)
        {
            universalPosition.y = Math.Max(universalPosition.y, ResourceParameters.DumpBeamMinimumHeight);

            if (DisabledBeams.Count > 0)
            {
                beam = DisabledBeams.Dequeue();
                beam.Show();
            }
            else
                beam = NewBeam();

            RegisteredBeams[dumpId.Id] = beam;
            beam.PositionUsingUniversalPosition(universalPosition, Quaternion.identity);
        }

        /// <summary>
        /// The beam is parked hidden in the pool, and AddBeam shows it again when it is reused.
        /// </summary>
        void RemoveBeam(int dumpId, LootBeam beam)
        {
            DisabledBeams.Enqueue(beam);
            beam.Hide();
            RegisteredBeams.Remove(dumpId);
        }

        bool GetBeam(int dumpId, out LootBeam beam)
        {
            return RegisteredBeams.TryGetValue(dumpId, out beam);
        }

        /// <summary>
        /// Makes a fresh copy of the loot-beam prefab and files its transform under the "Loot
        /// beams" organiser group.
        /// </summary>
        public LootBeam NewBeam()
        {
            LootBeam beam = R_Gameplay.LootBeam.InstantiateACopy();
            TransformOrganiserPersistent.Instance.Organise(beam.transform, "Loot beams");
            return beam;
        }

        /// <summary>
        /// Starts true, so disallowed frames before any beam was shown skip the hide pass.
        /// </summary>
        bool _inDisabledState = true;

        static DumpVisualisation _instance = null;

        Dictionary<int, LootBeam> RegisteredBeams = new Dictionary<int, LootBeam>();
        Queue<LootBeam> DisabledBeams = new Queue<LootBeam>();
    }
}
