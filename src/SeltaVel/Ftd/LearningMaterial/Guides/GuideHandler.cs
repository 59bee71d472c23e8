/*
 * Runs a build guide as a staged demonstration. The constructor spawns an empty construct high
 * above the camera, aims an orbit camera at it and builds stage 0. Each stage change separates
 * every block, waits for the construct to die and pushes nearby rigidbodies outward. It then
 * removes the dead blocks, places the stage's blocks and loads their saved data. All this runs in
 * a coroutine guarded by _makingStage, so stage requests made meanwhile are ignored. FixedRun pins
 * the construct in place each physics step, and DestroyNow undoes the music, camera and construct
 * changes.
 */
#region

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Effects.Cameras;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.Constructs.Modules.Main.Scrapping;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.GridCasts;
using SeltaVel.Ui.Displayer;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types.BuildGuides;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using UnityEngine;
using Object = System.Object;

#endregion

namespace SeltaVel.Ftd.LearningMaterial.Guides
{
    public class GuideHandler : IGuideHandler
    {
        private readonly GridCasting _ourCaster = new GridCasting();
        private readonly Vector3 _startingPos;
        /// <summary>
        /// Used for mouse picking; reassigned after an orbit camera is set up through the client
        /// interface.
        /// </summary>
        public Camera _camera;

        private GuideElement[] _elements;
        private bool _makingStage;
        /// <summary>
        /// Stays -1 until a stage is chosen. The name, description and note getters return "" while
        /// it is negative.
        /// </summary>
        private int _stage = -1;
        public MainConstruct GuideConstruct { get; private set; }

        private VoiceOverTrack _voiceOver = null;
        private AudioSource _voiceOverSource = null;

        public GuideHandler(GuideElement[] guideElements, string voiceOver)
        {
            AdvMusicPlayer.GetSingleton().StopMusic();

            if (!string.IsNullOrEmpty(voiceOver))
            {
                // Paths come from the given name; "Guides/Intro" gives clip "Guides/Intro/clip"
                // and labels "Guides/Intro/Label Track".
                _voiceOver = new VoiceOverTrack(voiceOver + "/clip", voiceOver + "/Label Track");
            }



            _camera = CameraManager.GetSingleton().foregroundCamera;

            var pos = StaticPlayers.GetLocalCamera_Position();
            // Keeps the camera's x and z but lifts the spawn point to height 1000.
            _startingPos = new Vector3(pos.x, 1000, pos.z);

            var buildInit = new BlueprintInitialisation();

            GuideConstruct = buildInit.Run(
                new BlueprintPositioning(
                    PlanetList.MainFrame.FramePositionToUniversalPosition(_startingPos),
                    Quaternion.identity
                ),
                new NewVehicleSpawning { AssignNameToForce = true },
                GAME_STATE.MyTeam
            );

            GuideConstruct.GetForce().ZENLELIX.SupplyType = SupplyType.Off;

            if (_voiceOver != null)
            {
                // Only added when a voice-over exists; DoVoiceOver uses it only under the same
                // condition.
                _voiceOverSource = GuideConstruct.GameObject.AddComponent<AudioSource>();
            }

            var returns = new PositionAndRotationReturnConstruct(GuideConstruct, PositionReturnConstructReferenceSelection.SafePosition);


            // The main menu orbits the demo camera at distance 7. Other game types set an orbit
            // camera through the client interface when one exists.
            if (GAME_STATE.GetGameType() == enumGameType.mainmenu)
            {
                var cam = DemoCamera.Singleton.MakeOrbit();
                cam.OrbitTarget = returns;
                cam.OperateRegardlessOfUiOptions = false;
                cam.distance = 7;
            }
            else if (InstanceSpecification.i.Header.IsSinglePlayerDesigner)
            {
                var profile = ClientInterface.GetInterface();

                if (profile != null)
                {
                    profile.Get_I_world_cCameraControl().SetOrbitCamera(returns);
                    _camera = CameraManager.GetSingleton().foregroundCamera;
                }
            }
            else
            {
                var profile = ClientInterface.GetInterface();

                if (profile != null)
                {
                    profile.Get_I_world_cCameraControl().SetOrbitCamera(returns);
                    _camera = CameraManager.GetSingleton().foregroundCamera;
                }
            }

            _elements = guideElements;

            // Returns once the stage coroutine is launched; the blocks appear over the following
            // frames.
            ChangeStage(0);
        }

        /// <summary>
        /// Reverses the constructor by allowing music again, releasing the orbit camera and wiping
        /// the guide construct.
        /// </summary>
        public void DestroyNow()
        {
            AdvMusicPlayer.GetSingleton().AllowMusic();

            if (GAME_STATE.GetGameType() == enumGameType.mainmenu)
            {
                DemoCamera.Singleton.StopOrbit();
            }
            else
            {
                var profile = ClientInterface.GetInterface();

                if (profile != null)
                {
                    profile.Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded();
                }
            }

            GuideConstruct.DestroyCompletely(DestroyReason.Wiped, true);
        }

        public void FixedRun()
        {
            GuideConstruct.SpawnTime.Now();
            // Kinematic and moved back to the start point every step, so the construct neither
            // falls nor drifts.
            GuideConstruct.MyRigidbody.isKinematic = true;
            GuideConstruct.MyRigidbody.MovePosition(_startingPos);
            
            var fwd = GuideConstruct.myTransform.forward;
            fwd.y = 0;

            // Slerps toward the current heading with y removed, so pitch and roll level out. With
            // a 0.02 s fixed step the factor is 0.004 per step.
            GuideConstruct.MyRigidbody.MoveRotation(
                Quaternion.Slerp(GuideConstruct.MyRigidbody.rotation, Quaternion.LookRotation(fwd, Vector3.up),
                    0.2f *
                    Time.fixedDeltaTime));
        }

        /// <summary>
        /// Casts up to 50 units from the mouse against the guide construct only, light blocks
        /// included. It returns null when there is no camera or nothing is hit.
        /// </summary>
        public Block CheckMouseOverComponent()
        {
            if (_camera != null)
            {
                var ray = _camera.ScreenPointToRay(Input.mousePosition);

                _ourCaster.Setup(ray.origin, ray.direction, 50f);
                _ourCaster.ReturnLightBlocks = true;
                var cast = _ourCaster.OneConstruct(GuideConstruct);

                Block answer = null;

                if (cast.HitSomething)
                {
                    answer = cast.FirstHit.BlockHit;
                }

                // Releases the cast result after the hit block has been read out.
                cast.FinishedWithForNow();

                return answer;
            }

            return null;
        }

        /// <summary>
        /// Separates every block, alive or dead, from an array snapshot. It then flags a refit and
        /// starts a scrap that neither destroys nor dumps; MakeStageCoroutine waits for the
        /// construct to reach the dead state.
        /// </summary>
        private void KillBlocksInConstruct()
        {
            var items = GuideConstruct.AllBasicsRestricted.AliveAndDead.Blocks.ToArray();

            foreach (Block t in items)
            {
                t.SeparateBlock(null, false, false);
            }

            GuideConstruct.DesignChanged(DesignChangeType.Refit);
            GuideConstruct.ScrappingRestricted.StartScrap(enumScrapType.dontdestroy, enumDumpType.DontDump);
        }

        /// <summary>
        /// With no elements, -1 &gt;= -1 holds, so an empty guide counts as already on its final
        /// state.
        /// </summary>
        public bool IsOnFinalState()
        {
            return _stage >= _elements.Length - 1;
        }

        public string GetCurrentName()
        {
            return _stage >= 0 ? _elements[_stage].Name.ToString() : "";
        }

        public string GetCurrentDescription()
        {
            return _stage >= 0 ? _elements[_stage].Description.ToString() : "";
        }

        public string GetCurrentNote()
        {
            return _stage >= 0 ? _elements[_stage].ExtraNote.ToString() : "";
        }

        /// <summary>
        /// The stage is used as given, and MakeStageCoroutine indexes _elements with it, so it must
        /// be a valid index.
        /// </summary>
        public void ChangeStage(int stage)
        {
            if (_makingStage) return;
            _stage = stage;
            MakeStage();
        }

        public bool IsNextStage()
        {
            return _stage < _elements.Length - 1;
        }

        public bool IsMakingState()
        {
            return _makingStage;
        }

        public bool IsPreviousStage()
        {
            return _stage > 0;
        }

        public void NextStage()
        {
            if (!_makingStage)
            {
                if (_stage < _elements.Length - 1)
                {
                    // The guard above already keeps the new value in range; Min only restates that
                    // bound.
                    _stage++;
                    _stage = Mathf.Min(_stage, _elements.Length - 1);
                    MakeStage();
                }
            }
        }

        public void PreviousStage()
        {
            if (!_makingStage)
            {
                if (_stage > 0)
                {
                    _stage--;
                    _stage = Mathf.Max(_stage, 0);
                    MakeStage();
                }
            }
        }

        /// <summary>
        /// Plays the stage's voice-over and sets the flag before launching the coroutine. The
        /// coroutine clears the flag only at its very end.
        /// </summary>
        public void MakeStage()
        {
            if (!_makingStage)
            {
                DoVoiceOver(_stage);
                _makingStage = true;
                CoroutineLaunch.StartThisCoroutine(MakeStageCoroutine());
            }
        }

        private void DoVoiceOver(int stage)
        {
            if (_voiceOver != null)
            {
                // The label index equals the stage number, so stage 2 plays the third label.
                if (_voiceOver.GetLabelName(stage, out string name))
                {
                    _voiceOver.PlayLabel(name, _voiceOverSource);
                }
            }
        }

        public bool HasGuide()
        {
            return _elements != null;
        }

        private IEnumerator MakeStageCoroutine()
        {
            KillBlocksInConstruct();

            // Polls once per frame until the separated construct is dead.
            while (GuideConstruct.State != enumConstructableState.dead)
            {
                yield return null;
            }

            // Lets the frame and a physics step pass before forces are applied.
            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();

            // The blast centre sits 0.5 units ahead of the construct. Every rigidbody within
            // radius 20 gets force 100 with upward modifier 3, scattering the loose pieces.
            var explosionRad = 20f;
            var explosionForce = 100f;
            var explosionPos = GuideConstruct.myTransform.position + GuideConstruct.myTransform.forward * 0.5f;
            var colliders = UnityEngine.Physics.OverlapSphere(explosionPos, explosionRad);

            foreach (var hit in colliders)
            {
                if (hit && hit.GetComponent<Rigidbody>())
                {
                    hit.GetComponent<Rigidbody>().AddExplosionForce(explosionForce, explosionPos, explosionRad, 3.0f);
                }
            }

            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();

            GuideConstruct.Explosions.ClearAllExplosions();

            // Copies the dead blocks to a list, then removes each one permanently.
            var listWeWork = GuideConstruct.AllBasicsRestricted.Dead.Blocks.ToList();
            foreach (var blockWeRemove in listWeWork)
            {
                GuideConstruct.AllBasics.PermanentlyRemoveBlock(blockWeRemove, true);
            }

            var reg = Configured.i.Get<ModificationComponentContainerItem>();

            foreach (var guideBlock in _elements[_stage].BlocksToPlace)
            {
                // Resolves each guide block's item by its Guid in the configured item container.
                var itemBlock = reg.Find(guideBlock.ItemReference.Reference.Guid, out _);
                var blockInQuestion = itemBlock.SpawnBlock();

                // An all-zero quaternion is not a usable rotation, so it is replaced by identity.
                // The replacement is written back into the guide element itself.
                if (Mathf.Abs(guideBlock.LocalRotation.x) < 1e-06f &&
                    Mathf.Abs(guideBlock.LocalRotation.y) < 1e-06f &&
                    Mathf.Abs(guideBlock.LocalRotation.z) < 1e-06f &&
                    Mathf.Abs(guideBlock.LocalRotation.w) < 1e-06f)
                {
                    guideBlock.LocalRotation = Quaternion.identity;
                }

                GuideConstruct.AddBlock(blockInQuestion, guideBlock.LocalPosition, guideBlock.LocalRotation, 0, false);

                // Places one block per frame.
                yield return new WaitForEndOfFrame();
            }


            var data = _elements[_stage].BlockData;

            if (data != null && data.Length > 0)
            {
                // Deserialise reads from data at datum, moving datum on by reference, and returns
                // a block index. The loop ends once datum reaches the array length.
                var datum = 0u;
                while (datum < data.LongLength)
                {
                    var saverLoader = new SuperSaverBytesWithId(false);
                    var part = saverLoader.Deserialise(data, ref datum, 2);

                    // Data is applied only when the index exists in AliveAndDead; otherwise a
                    // warning gives the index and the block count.
                    if (GuideConstruct.AllBasicsRestricted.AliveAndDead.Count > (int)part)
                    {
                        GuideConstruct.AllBasicsRestricted.AliveAndDead[(int)part].SaveLoad(saverLoader);
                    }
                    else
                    {
                        Core.Logger.AdvLogger.LogWarning(
                            $"Build guide had data for block {(int)part} but there are only {GuideConstruct.AllBasicsRestricted.AliveAndDead.Count} blocks");
                    }
                }
            }


            GuideConstruct.GetForce().Material.Give(100000);

            // Cleared last, so stage changes are accepted again only after the stage is fully
            // built.
            _makingStage = false;
        }
    }
}
