/*
 * Left click applies a large simple damage description, attributed to the gunner, to the avatar's
 * head Damageable, falling back to the root transform's Damageable when the head has none.
 */
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Core.Constants;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class SuicidePill : CharacterItem
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Items_SuicidePill");

        public override string PrimaryFunctionDescription
        {
            get { return _locFile.Get("String_PrimaryFunction", "Die"); }
        }

        public override void LeftClick()
        {
            MiscSimpleDamageDescription desc = new MiscSimpleDamageDescription(gunner, 10000f, 100f);
            Damageable head = playerInterface.GetHeadTransform().GetComponent<Damageable>();
            if (head == null)
            {
                head = playerInterface.GetRootTransform().GetComponent<Damageable>();
            }
            head.GetComponent<Damageable>().ApplyDamage(desc);
        }

    }
}
