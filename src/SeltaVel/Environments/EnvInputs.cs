/*
 * Gathers, once per call to Update, what the environment needs to know about the camera and its
 * surroundings: camera altitude, whether the camera sits inside a sealed vehicle cell, which
 * vehicle's pump data serves as the transparent water region, whether splash sounds may play, and
 * a smoothed water height under nearby constructs. The Preferences object is refreshed inside the
 * same Update, so player options and seagull aim points stay in step with the camera data. Under
 * unit testing the constructor returns early, leaving CamEffects, CamParticles and the splash clip
 * null.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Environments.Oceans.Transparency;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Constructs.Modules.Main.Water;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Planets.World.Weather;

namespace SeltaVel.Environments
{
    public class EnvInputs : IEnvInputs
    {
        /// <summary>
        /// Taken from the camera manager in the constructor; stays null when unit testing.
        /// </summary>
        public CamImageEffects CamEffects { get; }
        public float CamAltitude { get; private set; }
        public ICamParticles CamParticles { get; }

        /// <summary>
        /// Recomputed from false on every Update, so it only reflects the current camera position.
        /// </summary>
        public bool IsCamInSealedSpace { get; private set; }

        public ITransparentRegion TransparentRegion { get; private set; }

        public IAudioClip SplashNoise { get; private set; }

        /// <summary>
        /// Picked once, at construction, from the "Splashes" audio collection; Update only decides
        /// whether to expose it through SplashNoise.
        /// </summary>
        private IAudioClip _splash = null;

        /// <summary>
        /// Created by the field initializer before the constructor body runs, so it exists even
        /// when the unit-testing early return is taken.
        /// </summary>
        public IPreferences Preferences { get; } = new Preferences();

        /// <summary>
        /// Exponentially smoothed each Update toward a distance-weighted mean of the water height
        /// under every construct's centre of mass.
        /// </summary>
        public float MeanHeightOfWaterUnderReflectionObjects { get; set; } = 0;

        public EnvInputs()
        {
            if (Constants.Get.IsUnitTesting)
            {
                return;
            }
            CamEffects = CameraManager.GetSingleton().CamEffects;
            CamParticles = CameraManager.GetSingleton();
            _splash = Configured.i.AudioCollections.GetRandomClipByCollectionName("Splashes");
        }

        public void Update()
        {
            // Cleared first, so a sealed result from an earlier frame never carries over once the
            // camera leaves the vehicle.
            IsCamInSealedSpace = false;
            Preferences.Update();
            CamAltitude = MainFrame.GetAltitude(Constants.Get.CamData.Position);

            //Find the closest constructable touching this position. Return null if not touching.

            var constructable = StaticConstructablesManager.FindClosestConstructableInBounds(Constants.Get.CamData.Position, m => true);

            // Only a vehicle found within bounds can mark the camera as sealed; other construct
            // types and empty space leave the flag false.
            if (constructable != null)
            {
                if (constructable.GetConstructableType() == enumConstructableTypes.vehicle)
                {
                    if (constructable is Vehicle vehicle)
                    {
                        // The camera's world position is turned into a grid cell of the vehicle,
                        // so both the block lookup and the pump check use the same cell.
                        var localPos = (Vector3i)constructable.SafeGlobalToLocal(Constants.Get.CamData.Position);
                        var block = vehicle.AllBasicsRestricted.GetBlockViaLocalPosition(localPos);

                        //We are sealed if we're encasing a cell that doesn't allow flooding
                        if (block != null)
                        {
                            // Any block occupying the camera's cell counts as sealed.
                            IsCamInSealedSpace = true;
                        }

                        // A cell the pumps report as dry also counts as sealed, even when it holds
                        // no block.
                        if (vehicle.Pumps.IsDry(localPos))
                        {
                            IsCamInSealedSpace = true;
                        }
                    }
                }
            }

            // Unlike the sealed check, this lookup is not limited to bounds, so the region can
            // come from the nearest vehicle even when the camera is outside it.
            var construct = StaticConstructablesManager.FindClosestConstructable(Constants.Get.CamData.Position);
            //If we're in a construct, get the transparent region.
                        if (construct != null && construct.GetConstructableType() == enumConstructableTypes.vehicle)
            {
                TransparentRegion = (construct as Vehicle).Pumps;
            }
            else
            {
                TransparentRegion = null;
            }
            
            //if in build mode, mute the sound( this is just a thing to try, it might be rubbish.)
            if (cBuild.GetSingleton()?.IsActive() == false)
            {
                // The null-conditional makes the comparison false when there is no build
                // singleton, so the splash clip is exposed only when that singleton exists and is
                // inactive.
                SplashNoise = _splash;
            }
            else
            {
                SplashNoise = null;
            }
                //MeanHeightOfWaterUnderReflectionObjects
                var closestHeight = 0f;
                // With no constructs the target height stays 0, so the smoothed mean drifts back
                // toward 0.
                if (StaticConstructablesManager.constructables.Count > 0)
                {
                    var cumulative = 0f;
                    var total = 0f;
                    foreach (var ourConstructable in StaticConstructablesManager.constructables)
                    {
                        // A construct at distance 0 gets weight 1 and one at distance 9 gets 0.1;
                        // with heights 2 and 4 the weighted mean is (2 + 0.4) / 1.1 ≈ 2.18.
                        var dist = ourConstructable.CameraDistance.GetMetric();
                        var height = MainFrame.GetWaterHeightAtFramePoint(FtdEnvironmentManager.Instance.GetCurrentWaveSettings(), ourConstructable.CentreOfMass);
                        // The average is weighted by the inverse of each object's camera distance,
                        // so nearer objects count for more.
                        var weight = 1f / (1f + dist);
                        cumulative += height * weight;
                        total += weight;
                    }

                    // The total is positive whenever the list is non-empty, because every weight
                    // 1/(1+dist) is above zero for non-negative distances.
                    closestHeight = cumulative / total;
                }

                // Each Update moves the mean 10% of the way to the new target: from 0 toward 2.18
                // it becomes 0.218, then about 0.41 on the next call.
                var lambda = 0.1f;
                MeanHeightOfWaterUnderReflectionObjects = (1 - lambda) * MeanHeightOfWaterUnderReflectionObjects + lambda * closestHeight;
            }
        }
}
