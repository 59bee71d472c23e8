/*
 * Draws a scrolling list of the constructs in StaticConstructablesManager. Each main construct
 * gets a faction-coloured button showing its name with ping, faction name and status, with the
 * emblem drawn over it. Each sub construct below it follows as a grey button. The buttons only
 * display information, because their click results are ignored. The static scroll position is
 * shared by every call.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.Planets.Factions;
using UnityEngine;
using Core = SeltaVel.Core;
using FromTheDepths = SeltaVel.FromTheDepths;

namespace Ftd.Multiplayer
{
    public class VehicleList
    {
        private static Vector2 _scroll;

        public static void ShowList()
        {
            var soGui = FromTheDepths.Game.LazyLoader.GameLobbyGui.Get();
            MainConstruct[] csts = StaticConstructablesManager.constructables.ToArray();

            _scroll = GUILayout.BeginScrollView(_scroll, soGui.STYLE_ScrollView, GUILayout.MinHeight(Screen.height * 0.2f));

            for (int i = 0; i < csts.Length; i++)
            {
                MainConstruct mc = csts[i];
                // Null entries in the array are skipped.
                if (mc == null) continue;
                
                FactionSpecificationFaction fsp = mc.GetTeam().FactionSpec();
                Color textColor = fsp.Color;

                //Player
                string str = Core.Help.Strings.ColorThisString($"{mc.MP.GetNameAndPing()}\n{fsp.Name}\n{mc.MP.StatusString()}", textColor);

                GUI.backgroundColor = fsp.ContrastingColor;
                GUILayout.Button(new GUIContent(str), soGui.STYLE_ClientButton);


                // Overlays the faction emblem on the left 60 pixels of the button just drawn, then
                // resets the background colour.
                Rect lastRect = GUILayoutUtility.GetLastRect();
                lastRect.width = 60;
                GUI.DrawTexture(lastRect, fsp.Art.OverridenEmblemSmall, ScaleMode.ScaleToFit);
                GUI.backgroundColor = Color.white;

                List<SubConstruct> subcsts = new List<SubConstruct>();
                // Fills subcsts with the sub constructs below this one. Their text reuses the main
                // construct's faction name and colour.
                mc.AllBasicsRestricted.GetSubConstructsBelowUs(subcsts);
                foreach (var cst in subcsts)
                {
                    str = Core.Help.Strings.ColorThisString($"{cst.MP.GetNameAndPing()}\n{fsp.Name}\n{cst.MP.StatusString()}", textColor);

                    // The grey background sets sub constructs apart from their faction-coloured
                    // main construct.
                    GUI.backgroundColor = Color.grey;
                    GUILayout.Button(new GUIContent(str), soGui.STYLE_ClientButton);
                }

                // Resets the background colour after each construct so the next one starts white.
                GUI.backgroundColor = Color.white;
            }
            GUILayout.EndScrollView();
        }
    }
}
