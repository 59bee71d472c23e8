/*
 * Keeps the construct the avatar is latched to and its vertical speed along that construct's up
 * axis. The platform axis properties read the construct's transform and are only usable while it
 * is set. ConstructBeneathUs handles latching and switching between constructs, and
 * NoConstructBeneathUs releases the latch.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
    public class CharacterMotorCarryingConstruct
    {
        public MainConstruct MainCarryingConstruct
        {
            get
            {
                return this.CarryingConstruct.Main;
            }
        }

        public Vector3 PlatformUp
        {
            get
            {
                return this.CarryingConstruct.myTransform.up;
            }
        }

        public Vector3 PlatformRight
        {
            get
            {
                return this.CarryingConstruct.myTransform.right;
            }
        }

        public Vector3 PlatformForward
        {
            get
            {
                return this.CarryingConstruct.myTransform.forward;
            }
        }

        public bool IsBeingCarried
        {
            get
            {
                return this.CarryingConstruct != null;
            }
        }

        public void Remove()
        {
            this.CarryingConstruct = null;
        }

        /// <summary>
        /// Returns true only for a fresh latch. The same construct is a no-op, while a different
        /// construct is switched to with the speed reset but still returns false. A fresh latch
        /// needs the construct's up to be within 75° of world up unless forced. Info messages are
        /// shown only when Net.IsDisconnected.
        /// </summary>
        public bool ConstructBeneathUs(AllConstruct constructCurrentlyBeneathUs, bool forceLatchAtAllAngles = false)
        {
            if (this.CarryingConstruct != null && this.CarryingConstruct == constructCurrentlyBeneathUs)
            {
                return false;
            }
            if (this.CarryingConstruct != null)
            {
                this.CarryingConstruct = constructCurrentlyBeneathUs;
                this.verticalVelocityInPlatform = 0f;
                return false;
            }
            if (this.CarryingConstruct == null)
            {
                if (Vector3.Angle(-constructCurrentlyBeneathUs.worldUp, Vector3.down) < 75f || forceLatchAtAllAngles)
                {
                    if (Net.IsDisconnected)
                    {
                        InfoStore.Add(CharacterMotorCarryingConstruct.MagnetBootMessageHash, CharacterMotorCarryingConstruct._locFile.Get("Info_EngagingMagBoots", "Engaging magnet boots. Press \\ to disable this mode or double tap space to release temporarily.", true));
                    }
                    this.CarryingConstruct = constructCurrentlyBeneathUs;
                    this.verticalVelocityInPlatform = 0f;
                    return true;
                }
                if (Net.IsDisconnected)
                {
                    InfoStore.Add(CharacterMotorCarryingConstruct.MagnetBootMessageHash, CharacterMotorCarryingConstruct._locFile.Get("Info_CannotConnect", "Magnet boot attachments will not be made at this angle.", true));
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Releases and returns true when the construct no longer exists, or when the player is
        /// outside its bounds tested with a margin argument of -10; otherwise returns false and
        /// keeps the latch.
        /// </summary>
        public bool NoConstructBeneathUs()
        {
            if (this.CarryingConstruct != null)
            {
                if (this.CarryingConstruct.Exists)
                {
                    if (!this.CarryingConstruct.AllBasicsRestricted.InBoundsGlobalMargin(this.PlayerTransform.position, -10))
                    {
                        this.CarryingConstruct = null;
                        return true;
                    }
                }
                else
                {
                    this.CarryingConstruct = null;
                    return true;
                }
            }
            return false;
        }

        public static ILocFile _locFile = Loc.GetFile("Avatar_Movement_CarryingConstruct");

        public Transform PlayerTransform;

        public float verticalVelocityInPlatform;

        public AllConstruct CarryingConstruct = null;

        /// <summary>
        /// Both magnet boot info messages are added under this one key.
        /// </summary>
        public static int MagnetBootMessageHash = 1353241;
    }
}
