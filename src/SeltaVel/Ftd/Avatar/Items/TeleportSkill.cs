/*
 * Left click teleports the avatar along the camera's forward direction. A 40-unit cast from the
 * head is run against constructs, then terrain and balloons are checked into the same result. The
 * root is moved to the first hit distance, or to the full 40 units when nothing is hit.
 */
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Core.Constants;
using SeltaVel.GridCasts;
using SeltaVel.Common.Colliders;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class TeleportSkill : CharacterItem
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Items_TeleportSkill");

        public override void LeftClick()
        {
            Transform head = playerInterface.GetHeadTransform();
            Transform cam = playerInterface.GetCamTransform();
            Transform root = playerInterface.GetRootTransform();
            GridCastReturn gridCastReturn = GridCasting.GridCastAllConstructables(new GridCastReturn(head.position, cam.forward, 40f, 1, false)
            {
                ReturnLightBlocks = true
            });
            GridCasts.TerrainCast.CheckPath(gridCastReturn);
            GridCasts.ObjectCasting.Balloons(gridCastReturn);
            if (gridCastReturn.HitSomething)
            {
                // The root is placed at the head position plus the ray length, e.g. a hit 12 units
                // out moves the root to 12 units ahead of the head.
                root.position = head.position + cam.forward * gridCastReturn.FirstHit.TotalLengthOfRay;
            }
            else
            {
                root.position = head.position + cam.forward * 40;
            }
            gridCastReturn.FinishedWithForNow();
        }

        public override string PrimaryFunctionDescription
        {
            get { return _locFile.Get("String_PrimaryFunction", "Teleport"); }
        }
    }
}
