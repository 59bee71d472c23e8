/*
 * Plays warning sounds for a block, using one shared timer to space them out. Noise checks the
 * timer first, then picks a sound name by WarningType and asks SoundFinder for a request at the
 * block's position. The request goes to the pooled AdvSoundManager. Once the block is dead, the
 * sound is placed at the camera instead.
 */
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Blocks.Lasers.MunitionWarnings
{
    public class Warnings
    {
        public VarWarningToggleFlags Data { get; }

        private Block _block { get; }

        /// <summary>
        /// Falls back to the camera position when the block is no longer alive.
        /// </summary>
        protected Vector3 GameWorldPosition => !this._block.IsAlive ? Get.CamData.Position : this._block.GameWorldPosition;

        ///  Prevents the sound playing off too quickly 
        private RealTime _ticker = new RealTime();

        public Warnings(VarWarningToggleFlags data, Block block)
        {
            Data = data;
            _block = block;
        }

        public void Noise(WarningType warningType)
        {
            // One timer covers every warning type: a call at 0 s plays, a call of any type at 1.0
            // s returns silently, and a call at 1.6 s plays and restarts the wait. The timer is
            // reset before the type is checked, so a type with no branch below still uses up the
            // slot.
            if (_ticker.Since > 1.5f) //This is the time must pass before the sound plays again in seconds
            {
                _ticker.Now();
            }
            else
            {
                return;
            }

      if (warningType == WarningType.MissileDetected)
      {
        var request = (new SoundFinder()).GetRequest(GameWorldPosition, "#missilewarning");
        // When GetRequest returns null, nothing plays.
        if (request != null)
        {
          Pooler.GetPool<AdvSoundManager>().PlaySound(request);
        }
      }
      else if (warningType == WarningType.ShellDetected)
      {
        var request = (new SoundFinder()).GetRequest(GameWorldPosition, "#shellwarning");
        if (request != null)
        {
          Pooler.GetPool<AdvSoundManager>().PlaySound(request);
        }
      }

      // This starts a second if chain, but since warningType holds one value, at most one branch
      // across both chains runs.
      if (warningType == WarningType.MissileSonarPingReceived)
      {
        var request = (new SoundFinder()).GetRequest(GameWorldPosition, "#missilesonarping");
        if (request != null)
        {
          Pooler.GetPool<AdvSoundManager>().PlaySound(request);
        }
      }
      else if (warningType == WarningType.MissileRadarPingReceived)
      {
        var request = (new SoundFinder()).GetRequest(GameWorldPosition, "#missileradarping");
        if (request != null)
        {
          Pooler.GetPool<AdvSoundManager>().PlaySound(request);
        }
      }
      else if (warningType == WarningType.MissileDetectedWithSonar)
      {
        var request = (new SoundFinder()).GetRequest(GameWorldPosition, "#missilewarningsonar");
        if (request != null)
        {
          Pooler.GetPool<AdvSoundManager>().PlaySound(request);
        }
      }
    }
  }
}
