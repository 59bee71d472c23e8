/*
 * Builds the drop-down choices for avatar models and animations, asking DlcUnlock about ownership
 * and greying or disabling entries the player can't use. Both builders share one localisation
 * file, which is loaded once by the static constructor. A locked model entry carries the action
 * value "locked". A locked animation entry carries -1, which is also the value of the "Dead"
 * entry, so a consumer can't tell them apart by value alone.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.Dlcs
{
    /// <summary>
    /// Stuff that helps with interacting with dlces
    /// </summary>
    public class DlcHelper
    {
        /// <summary>
        /// Assigned by the static constructor, which C# runs before any static method of this
        /// class, so the builders can use it without a null check. Each lookup passes a key
        /// together with literal text that uses the same placeholders.
        /// </summary>
        public static ILocFile _locFile;

        static DlcHelper()
        {
            _locFile = Loc.GetFile("DLCs_Helper");
        }

        /// <summary>
        /// Gets a list of model choices
        /// </summary>
        public static List<DropDownMenuAltItem<string>> GetModels()
        {
            List<DropDownMenuAltItem<string>> output = new List<DropDownMenuAltItem<string>>();

            List<IModelConfig> models = Mirror.ConstructAllOfInterface<IModelConfig>().ToList();
            // Sorting by ascending SortOrder fixes the drop-down order. List.Sort is not stable,
            // so models with equal SortOrder may appear in any order.
            models.Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));

            // Read once before the loop. Owning any avatar pack is what lets the models other than
            // the two built-in ones be used.
            bool yesAvatarPackDlcIsUnlocked = DlcUnlock.IsUnlocked(DlcName.AnyCharacterPack);

            foreach (var model in models)
            {
                // Each model falls into one of three cases. Its own check passes and it is usable.
                // Its own check passes but it is blocked because no avatar pack is owned. Or its
                // own check fails, and then the out value dlc supplies the DLC name shown in the
                // label.
                if (model.IsUnlocked(out string dlc))
                {
                    // RambotModel and DroidModel01 need no avatar pack. Every other model needs
                    // one even when its own unlock check passes.
                    if (yesAvatarPackDlcIsUnlocked || model is RambotModel || model is DroidModel01)
                    {
                        DropDownMenuAltItem<string> model1 = new DropDownMenuAltItem<string>
                        {
                            ObjectForAction = model.GetType().Name,
                            Name = model.Name,
                            ToolTip = model.Description
                        };
                        output.Add(model1);
                    }
                    else
                    {
                        // The entry stays visible but is tinted grey and given the shared "locked"
                        // action value, so it can't be told apart from other blocked models by
                        // value.
                        DropDownMenuAltItem<string> model1 = new DropDownMenuAltItem<string>
                        {
                            ObjectForAction = "locked",
                            Name = _locFile.Format("DropDown_NeedsADlc", "{0} [you need to own an Avatar pack DLC]",
                                model.Name),
                            ToolTip = _locFile.Format("DropDown_NeedsADlc_Tip",
                                "{0} [purchase one of the Avatar pack DLCs to use alternative avatars (even those found in mods)]",
                                model.Description),
                            TextTint = Color.gray
                        };
                        output.Add(model1);
                    }
                }
                else
                {
                    // The dlc string from IsUnlocked is inserted into both the label and the
                    // tooltip, for example "{model} [part of {dlc} DLC]".
                    DropDownMenuAltItem<string> model1 = new DropDownMenuAltItem<string>
                    {
                        ObjectForAction = "locked",
                        Name = _locFile.Format("DropDown_PartOfDlc", "{0} [part of {1} DLC]", model.Name, dlc),
                        ToolTip = _locFile.Format("DropDown_PartOfDlc_Tip",
                            "{0} [currently locked until the {1} DLC is bought]",
                            model.Description, dlc),
                        TextTint = Color.gray
                    };
                    output.Add(model1);
                }
            }

            return output;
        }

        /// <summary>
        /// Adds one animation entry. If the DLC is owned, the entry keeps its id. Otherwise the id
        /// becomes -1 and the label and tooltip gain the display name from DlcUnlock.NameThisDlc.
        /// Passing DlcName.None always gives a usable entry, because IsUnlocked returns true for
        /// None.
        /// </summary>
        private static void AddToAnimationList(List<DropDownMenuAltItem<int>> list, int id, DlcName dlc,
            string name, string tooltip = "")
        {
            if (DlcUnlock.IsUnlocked(dlc))
            {
                list.Add(new DropDownMenuAltItem<int>
                {
                    ObjectForAction = id,
                    Name = name,
                    ToolTip = tooltip
                });
            }
            else
            {
                string dlcName = DlcUnlock.NameThisDlc(dlc);
                list.Add(new DropDownMenuAltItem<int>
                {
                    ObjectForAction = -1,
                    Name = _locFile.Format("DropDown_ContainedInDlc", "{0} [contained in DLC ({1})]", name, dlcName),
                    ToolTip = _locFile.Format("DropDown_ContainedInDlc_Tip", "{0} \n<b>(get the {1} DLC to unlock this)</b>", tooltip, dlcName)
                });
            }
        }

        /// <summary>
        /// Gets a list of animation choices
        /// </summary>
        public static List<DropDownMenuAltItem<int>> GetAnimations()
        {
            // Action ids map as follows: -1 is "Dead" or locked, 0 to 18 are single animations, 50
            // to 66 are standing break dances, 100 to 104 are floor break dances, and 105 to 111
            // are continual floor break dances. List order is not id order.
            List<DropDownMenuAltItem<int>> output = new List<DropDownMenuAltItem<int>>();

            // Added directly rather than through AddToAnimationList, so "Dead" is never gated.
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = -1,
                Name = _locFile.Get("DropDown_Dead", "Dead"),
                ToolTip = _locFile.Get("DropDown_Dead_Tip", "Play dead")
            });

            // Only ids 0 to 2 are gated. Id 0 needs the Animations DLC, id 1 uses None and is
            // therefore always usable, and id 2 needs any character pack. Ids 3 onward are added
            // unconditionally.
            AddToAnimationList(output, 0, DlcName.Animations, _locFile.Get("DropDown_KPop#8", "K POP #8"), _locFile.Get("DropDown_KPop#8_Tip", "Kraken-pop has been popular on Neter since it was popularised by the crew of the Kraken in 1402"));
            AddToAnimationList(output, 1, DlcName.None, _locFile.Get("DropDown_DanceFlatline", "[Dance] Flat-line"), "");
            AddToAnimationList(output, 2, DlcName.AnyCharacterPack, _locFile.Get("Dance_DanceGetAway", "[Dance] Get away"), "");
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 3,
                Name = _locFile.Get("DropDown_DanceSnappy", "[Dance] Snappy"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 4,
                Name = _locFile.Get("DropDown_DanceWheelsOn", "[Dance] Wheels on the bus"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 5,
                Name = _locFile.Get("DropDown_DanceStrollin", "[Dance] Strollin'"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 6,
                Name = _locFile.Get("DropDown_DanceGroovin", "[Dance] Groovin'"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 7,
                Name = _locFile.Get("DropDown_DanceNope", "[Dance] Nope"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 8,
                Name = _locFile.Get("DropDown_DanceCrazy", "[Dance] Crazy"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 9,
                Name = _locFile.Get("DropDown_DanceElbows", "[Dance] Elbows out"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 10,
                Name = _locFile.Get("DropDown_DanceSadGroove", "[Dance] Sad groove"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 11,
                Name = _locFile.Get("DropDown_DanceTwoStep", "[Dance] Two step"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 12,
                Name = _locFile.Get("DropDown_DanceSaunter", "[Dance] Saunter"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 13,
                Name = _locFile.Get("DropDown_DanceShrugs", "[Dance] Shrugs"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 14,
                Name = _locFile.Get("DropDown_DanceShiggle", "[Dance] Shiggle"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 15,
                Name = _locFile.Get("DropDown_DanceChinDrop", "[Dance] Chin drop"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 16,
                Name = _locFile.Get("DropDown_DanceKneesup", "[Dance] Knees-up"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 17,
                Name = _locFile.Get("DropDown_DanceJig", "[Dance] Jig"),
                ToolTip = ""
            });
            output.Add(new DropDownMenuAltItem<int>
            {
                ObjectForAction = 18,
                Name = _locFile.Get("DropDown_DanceChuffed", "[Dance] Chuffed"),
                ToolTip = ""
            });
            // The custom numeric format ":00" copies ":" literally and pads to two digits, so i =
            // 0 renders ":01" and i = 4 renders ":05". The ids run 100 to 104.
            for (var i = 0; i < 5; i++)
            {
                output.Add(new DropDownMenuAltItem<int>
                {
                    ObjectForAction = 100 + i,
                    Name = _locFile.Format("DropDown_BreakDanceFloor", "[Break dance] Floor {0}", (i+1).ToString(":00")),
                    ToolTip = ""
                });
            }
            // The ids 105 to 111 start right after the five floor ids. Raising the first loop's
            // count of 5 without moving this start value would make the ids overlap.
            for (var i = 0; i < 7; i++)
            {
                output.Add(new DropDownMenuAltItem<int>
                {
                    ObjectForAction = 105 + i,
                    Name = _locFile.Format("DropDown_BreakDanceContinualFloor", "[Break dance] Continual floor {0}", (i+1).ToString(":00")),
                    ToolTip = ""
                });
            }
            // The ids run 50 + 0 to 50 + 16, that is 50 to 66. These entries come last in the list
            // even though their ids are lower than the break-dance floor ids.
            for (var i = 0; i < 17; i++)
            {
                output.Add(new DropDownMenuAltItem<int>
                {
                    ObjectForAction = 50 + i,
                    Name = _locFile.Format("DropDown_BreakDanceStanding", "[Break dance] Standing {0}", (i+1).ToString(":00")),
                    ToolTip = ""
                });
            }

            return output;
        }
    }
}
