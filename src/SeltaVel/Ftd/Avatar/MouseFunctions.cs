/*
 * Sets the localized labels of the left, right and middle mouse buttons shown on the avatar HUD.
 * ItemChanged handles the held item, or no item, and BuildMode handles build mode. Both read the
 * player's key map to see which actions sit on which mouse button. Strings come from a
 * localization file loaded once by the static constructor, which C# runs before the instance field
 * initializers that read it. A label keeps its value until a later call overwrites it.
 */
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
    public class MouseFunctions
    {
        /// <summary>
        /// Public and static, so this one localization file is shared by all instances.
        /// </summary>
        public static ILocFile _locFile;

        static MouseFunctions()
        {
            _locFile = Loc.GetFile("Avatar_HUD_MouseFunctions");
        }

        public string Left { get; set; } = "";
        public string Right { get; set; } = "";
        public string Middle { get; set; } = "";

        /// <summary>
        /// These fallback strings are fetched once per instance, when it is constructed, and reused
        /// by both methods.
        /// </summary>
        private string noAction = _locFile.Get("String_Nothing", "Nothing");
        private string extendedOptions = _locFile.Get("String_ShowExtendedUiOptions", "<b>Show extended UI options</b>");

        public void ItemChanged(CharacterItem now)
        {
            FtdKeyMap keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();

            // Each flag is true only when its action is bound to the mouse button tested here:
            // Mouse2 for the extended UI, Mouse1 for item use, Mouse0 for secondary use.
            bool extendedUi = keyMap.GetKeyDef(KeyInputsFtd.ExtendedUi).Key == KeyCode.Mouse2;
            bool rightMouseButtonEnabled = keyMap.GetKeyDef(KeyInputsFtd.UseItem).Key == KeyCode.Mouse1;
            bool leftMouseButtonEnabled = keyMap.GetKeyDef(KeyInputsFtd.SecondaryUseItem).Key == KeyCode.Mouse0;
            // Counts as a modifier only when SecondaryFunctionModified is bound to the right
            // button (Mouse1).
            bool modifier = keyMap.GetKeyDef(KeyInputsFtd.SecondaryFunctionModified).Key == KeyCode.Mouse1;

            // With no item held, Left is not assigned and keeps whatever the previous call set.
            if (now == null)
                
            {
                Middle = extendedUi ? extendedOptions : noAction;
                Right = rightMouseButtonEnabled
                    ? _locFile.Get("String_FireVehicleWeapons", "Fire vehicle weapons")
                    : noAction;
            }
            else
            {
                // A two-handed item shows its secondary function on the right button when the
                // modifier is bound there. Otherwise the right label is the same as for a
                // one-handed item.
                if (now.AreYouTwoHanded())
                {
                    Right = modifier
                        ? now.SecondaryFunctionDescription
                        : rightMouseButtonEnabled
                            ? _locFile.Get("String_FireVehicleWeapons", "Fire vehicle weapons")
                            : noAction;
                }
                else
                    Right = rightMouseButtonEnabled
                        ? _locFile.Get("String_FireVehicleWeapons", "Fire vehicle weapons")
                        : noAction;

                Left = leftMouseButtonEnabled ? now.PrimaryFunctionDescription : noAction;
                Middle = extendedUi ? extendedOptions : noAction;
            }
        }

        /// <summary>
        /// Build mode labels depend only on the build mouse button setting and the extended UI
        /// binding. In addremove mode both buttons add or remove, differing in direction; otherwise
        /// right removes and left adds.
        /// </summary>
        public void BuildMode(cBuild cBuild)
        {
            FtdKeyMap keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
            bool extendedActions = keyMap.GetKeyDef(KeyInputsFtd.ExtendedUi).Key == KeyCode.Mouse2;

            MBuild_Ftd module = ProfileManager.Instance.GetModule<MBuild_Ftd>();

            if (module.BuildMouseButtons == enumBuildMouseButtons.addremove)
            {
                Right = _locFile.Get("String_Add/RemoveRight",
                                     "Add/remove block and move backwards");
                Left = _locFile.Get("String_Add/RemoveLeft",
                                    "Add/remove block and move forwards");
            }
            else
            {
                Right = _locFile.Get("String_RemoveBlock", "Remove block");
                Left = _locFile.Get("String_AddBlock", "Add block and move forwards");
            }

            Middle = extendedActions ? extendedOptions : noAction;
        }
    }
}
