/*
 * Holds a named, ordered list of checklist items, hands a construct to each item's Check, and
 * draws the list with Unity IMGUI as a collapsible section. The header counts how many items
 * report IsComplete out of the total, and clicking it toggles whether the items are drawn beneath
 * it.
 */
namespace SeltaVel.Ftd.Avatar.Build.Checklist
{
	#region Using directives.

				

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SeltaVel.Core.Constants;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Core.Timing;
    using SeltaVel.GridCasts;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Displayer.Types;
    using SeltaVel.Ui.Tips;
    using SeltaVel.ScriptableObjects;

    using UnityEngine;
    using SeltaVel.Ai;
    using SeltaVel.Core.UiSounds;
    using static SeltaVel.FromTheDepths.Game.LazyLoader;
    using SeltaVel.Localisation;

    #endregion

    public class Checklist
    {
        public List<ChecklistItem> List { get; private set; }
        /// <summary>
        /// Starts true in the constructor, so a new checklist draws expanded until its header is
        /// clicked.
        /// </summary>
        public bool DisplayList { get; set; }

        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_Checklist");

        private string _checklistName = "";
        public Checklist(string checklistName)
        {
            _checklistName = checklistName;
            List = new List<ChecklistItem>();
            DisplayList = true;
        }

        public void AddItem(ChecklistItem item)
        {
            List.Add(item);
        }

        /// <summary>
        /// Items are checked in the order they were added; an empty list does nothing here.
        /// </summary>
        public void Check (MainConstruct C)
        {
                foreach (ChecklistItem item in List)
                {
                    item.Check(C);
                }
        }

        public void Display(SO_Checklist _s, MainConstruct C)
        {
            // For a list of three items with two complete, the header reads the name followed by a
            // small italic (2/3); an empty list shows (0/0).
            string      header      =       _locFile.Format("String_NameToDisplay", "{0} <size=12><i>({1}/{2})</i></size>", _checklistName, List.Count(t => t.IsComplete),List.Count);
            // The style follows the expanded state, and the checklist name is passed as the
            // GUIContent tooltip.
            if (GUILayout.Button     (new GUIContent(header, _checklistName), DisplayList ? _s.STYLE_Category : _s.STYLE_CategoryLocked) )
            {
                GUISoundManager.GetSingleton().PlayBeep();
                DisplayList = !DisplayList;
            }

            if (DisplayList)
            {
                foreach (ChecklistItem f in List)
                {
                    f.Display(_s, C);
                }
            }


            

        }


    }

}
