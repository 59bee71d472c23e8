/*
 * Draws a grid of buttons inside the rectangle R, one for each pair of factions present in the
 * instance, showing their relationship. Faction emblems label the rows (all but the first faction)
 * and the columns (all but the last). Only cells below the diagonal are drawn, so each unordered
 * pair appears once. Each button's style follows the pair's state, a click toggles the caller's
 * selected pair through the ref argument, and hovering sets a localised tip. The static
 * constructor loads the localisation file once.
 */
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.CSharp;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions;

namespace SeltaVel.Ftd.Planets.Instances.Relations
{
    public class RelatiionshipMatrixShower
    {
        public static  ILocFile _locFile;

        static RelatiionshipMatrixShower()
        {
            _locFile = Loc.GetFile("Factions_RelationshipMatrixShower");
        }


        public static  void ShowRelationshipPanel(Rect R, ref PairOfObjectIds relationshipSelected)
        {

            GUILayout.BeginArea(R, _locFile.Get("Area_Relationships", "Relationships", true), GUI.skin.window);

            float downBy = 40f;
            float inBy = 40f;


            var factionsPresent = FactionSpecifications.i.Factions.Where(t => t.InstanceOfFaction.Role == FactionRoleInInstance.Present).ToList();

            int factions = factionsPresent.Count;

            // Cells are square, with the height less 60 pixels split evenly by faction count; for
            // example, R.height 360 with 3 factions gives 100-pixel cells whose three rows run
            // from y 40 to 340.
            float areaSize = (R.height - 60f) / factions;

            // For row labels, y advances for every faction but faction 0 is not drawn, so faction
            // i sits at y 40 + i × areaSize, beside its row of cells.
            factionsPresent.Each((f,i) =>
            {
                if (i > 0)
                {
                    GUI.DrawTexture(new Rect(inBy, downBy, areaSize, areaSize), f.Art.OverridenEmblemLarge);
                }
                downBy += areaSize;
            });

            downBy = 40f;
            // Column labels start one cell right of the row-label column, so faction j sits at x
            // 40 + (j + 1) × areaSize, above cell column j.
            inBy = 40f + areaSize;

            factionsPresent.Each((f,i) =>
            {
                if (i < factions - 1)
                {
                    GUI.DrawTexture(new Rect(inBy, downBy, areaSize, areaSize), f.Art.OverridenEmblemLarge);
                    inBy += areaSize;
                }

            });

            downBy = 40f;
            downBy += areaSize;


            for (int vert = 1; vert < factions; vert++)
            {
                inBy = 40f+areaSize;

                for (int horizontal = 0; horizontal < factions; horizontal++)
                {
                    // Cells on or above the diagonal are skipped but still advance x, which keeps
                    // the columns aligned; with 3 factions only the cells (1,0), (2,0) and (2,1)
                    // are drawn.
                    if (vert <= horizontal)
                    {
                        inBy += areaSize;
                        continue;
                    }


                    bool pressed = false;

                    ObjectId v = factionsPresent[vert].Id;
                    ObjectId h = factionsPresent[horizontal].Id;

                    var message = InstanceSpecification.i.Factions.Relationships.GetRelationshipString(v, h);

                    // The tooltip text is unique to each cell, and GUI.tooltip equals it only
                    // while this button is hovered, which the tip code below tests.
                    var hover = "T" + vert + "T" + horizontal;

                    Rect R2 = new Rect(inBy, downBy, areaSize, areaSize);

                    var GC = new GUIContent(message, null, hover);

                    var selectedPair = new PairOfObjectIds(v, h);

                    if (relationshipSelected.Compare(v, h))
                    {
                        // The selected pair's cell is drawn 5 pixels in from each edge to mark it.
                        R2 = new Rect(inBy + 5, downBy + 5, areaSize - 10, areaSize - 10);
                    }

                
                    // States are tested in the order war, allied, suspicious, and the first match
                    // picks the button style; any other state uses the available style.
                    if (InstanceSpecification.i.Factions.Relationships.IsAtWar(v, h))
                    {
                        if (GUI.Button(R2,GC, "inventorylocked" ))
                        {
                            pressed = true;
                        }
                    }
                    else if (InstanceSpecification.i.Factions.Relationships.IsAllied(v, h))
                    {
                        if (GUI.Button(R2, GC, "inventorymultichoice"))
                        {
                            pressed = true;
                        }
                    }
                    else if (InstanceSpecification.i.Factions.Relationships.IsSuspicious(v, h))
                    {
                        if (GUI.Button(R2, GC, "inventoryunavailable"))
                        {
                            pressed = true;
                        }
                    }
                    else
                    {
                        if (GUI.Button(R2, GC, "inventoryavailable"))
                        {
                            pressed = true;
                        }
                    }



                    if (pressed)
                    {
                        GUISoundManager.GetSingleton().PlayBeep();

                        // Clicking the pair that is already selected clears the selection to
                        // NoLinkage, and any other click selects this pair.
                        if (relationshipSelected == selectedPair)
                        {
                            relationshipSelected = PairOfObjectIds.NoLinkage;
                        }
                        else
                        {
                            relationshipSelected = selectedPair;
                        }

                    }

                    if (GUI.tooltip == hover)
                    {
                        var messageNew =
                            _locFile.Format("Tip_Relationship", "The relationship between {0} and {1} is {2}",
                                selectedPair.One.FactionSpec().Name, selectedPair.Two.FactionSpec().Name,
                                InstanceSpecification.i.Factions.Relationships.GetRelationshipString(selectedPair.One, selectedPair.Two));

                        TipDisplayer.Instance.SetTip(new ToolTip(messageNew, 200f) { TipWidth = new ScaledSizing(300f, Dimension.Width) });
                    }

                    inBy += areaSize;
                }

                downBy += areaSize;
            }


            GUILayout.EndArea();
        }


    }


}
