/*
 * Builds a 3 by 3 console table with six buttons, each moving the tether point of one or more
 * decorations by a single grid step along one axis. Each step asks the AllConstructDecorations
 * manager to shift the decoration, and only when it agrees is Positioning moved one unit the
 * opposite way, offsetting the tether step. Each offset component stays within -10 to 10 if it
 * starts there. A step that would pass that limit, or that the manager refuses, plays a failure
 * sound instead.
 */
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
    public class DecorationMovement
    {
        /// <summary>
        /// Localisation file shared by all instances for the table title, button labels and
        /// tooltips.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Decor_Decorations_Movement");

        readonly AllConstructDecorations _decorationManager;
        List<Decoration> _decorations = new List<Decoration>();

        public DecorationMovement(AllConstructDecorations decorationManager, Decoration decoration)
        {
            _decorationManager = decorationManager;
            _decorations.Add(decoration);
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so later changes to that list change which
        /// decorations the buttons move.
        /// </summary>
        public DecorationMovement(AllConstructDecorations decorationManager, List<Decoration> decorations)
        {
            _decorationManager = decorationManager;
            _decorations = decorations;
        }

        /// <summary>
        /// Buttons go into cells (0,1), (2,1), (1,0), (1,2), (0,2) and (2,2), and FillEmpty puts
        /// blanks in the three remaining cells.
        /// </summary>
        public ScreenSegmentTable AddMovementScreen(SuperScreen screen)
        {
            ScreenSegmentTable table = screen.CreateTableSegment(3, 3);
            table.SqueezeTable = false;
            table.SpaceAbove = 30;
            table.SpaceBelow = 30;
            table.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
            table.eTableOrder = ScreenSegmentTable.TableOrder.RightThenDown;

            table.NameWhereApplicable = _locFile.Get("Table_ShiftTetherPoint", "Shift tether point");

            table.AddInterpretter(SubjectiveButton<DecorationMovement>.Quick(this, _locFile.Get("Button_Forward", "forward"), new ToolTip(_locFile.Get("Button_Forward_Tip", "Move the decoration's tether point forwards"), 200), I => Forward()), 0, 1);
            table.AddInterpretter(SubjectiveButton<DecorationMovement>.Quick(this, _locFile.Get("Button_Backwards", "backwards"), new ToolTip(_locFile.Get("Button_Backwards_Tip", "Move the decoration's tether point backwards"), 200), I => Backward()), 2, 1);

            table.AddInterpretter(SubjectiveButton<DecorationMovement>.Quick(this, _locFile.Get("Button_Left", "left"), new ToolTip(_locFile.Get("Button_Left_Tip", "Move the decoration's tether point left"), 200), I => Left()), 1, 0);
            table.AddInterpretter(SubjectiveButton<DecorationMovement>.Quick(this, _locFile.Get("Button_Right", "right"), new ToolTip(_locFile.Get("Button_Right_Tip", "Move the decoration's tether point right"), 200), I => Right()), 1, 2);

            table.AddInterpretter(SubjectiveButton<DecorationMovement>.Quick(this, _locFile.Get("Button_Up", "up"), new ToolTip(_locFile.Get("Button_Up_Tip", "Move the decoration's tether point upwards"), 200), I => Up()), 0, 2);
            table.AddInterpretter(SubjectiveButton<DecorationMovement>.Quick(this, _locFile.Get("Button_Down", "down"), new ToolTip(_locFile.Get("Button_Down_Tip", "Move the decoration's tether point down"), 200), I => Down()), 2, 2);

            table.FillEmpty(new Blank());
            return table;
        }


        /// <summary>
        /// Down steps the tether -1 in y and raises the y offset by 1; the y &lt;= 9 check keeps
        /// the offset at most 10, so from 9 one step gives 10 and the next is refused.
        /// </summary>
        void Down()
        {
            // Each decoration is tried on its own and plays its own sound, so with several
            // selected one can move while another fails.
            foreach (Decoration d in _decorations)
            {
                if (d.Positioning.Us.y <= 9)
                {
                    // The offset is compensated only after the manager accepts the shift, so a
                    // refused move leaves the offset unchanged.
                    if (_decorationManager.ShiftDecoration(d, new Vector3i(0, -1, 0)))
                    {
                        d.Positioning.y += 1;
                        GUISoundManager.GetSingleton().PlayBeep();
                    }
                    else
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }

        }

        /// <summary>
        /// Mirror of Down: the tether steps +1 in y and the y offset drops by 1, refused once the
        /// offset is below -9.
        /// </summary>
        void Up()
        {
            foreach (Decoration d in _decorations)
            {
                if (d.Positioning.Us.y >= -9)
                {
                    if (_decorationManager.ShiftDecoration(d, new Vector3i(0, 1, 0)))
                    {
                        d.Positioning.y -= 1;
                        GUISoundManager.GetSingleton().PlayBeep();
                    }
                    else
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
        }

        
        /// <summary>
        /// Right steps the tether +1 in x and lowers the x offset by 1, keeping it at least -10.
        /// </summary>
        void Right()
        {
            foreach (Decoration d in _decorations)
            {
                if (d.Positioning.Us.x >= -9)
                {
                    if (_decorationManager.ShiftDecoration(d, new Vector3i(1, 0, 0)))
                    {
                        d.Positioning.x -= 1;
                        GUISoundManager.GetSingleton().PlayBeep();
                    }
                    else
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
        }

        /// <summary>
        /// Left steps the tether -1 in x and raises the x offset by 1, keeping it at most 10.
        /// </summary>
        void Left()
        {
            foreach (Decoration d in _decorations)
            {
                if (d.Positioning.Us.x <= 9)
                {
                    if (_decorationManager.ShiftDecoration(d, new Vector3i(-1, 0, 0)))
                    {
                        d.Positioning.x += 1;
                        GUISoundManager.GetSingleton().PlayBeep();
                    }
                    else
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
        }

        /// <summary>
        /// Backward steps the tether -1 in z and raises the z offset by 1, keeping it at most 10.
        /// </summary>
        void Backward()
        {
            foreach (Decoration d in _decorations)
            {
                if (d.Positioning.Us.z <= 9)
                {
                    if (_decorationManager.ShiftDecoration(d, new Vector3i(0, 0, -1)))
                    {
                        d.Positioning.z += 1;
                        GUISoundManager.GetSingleton().PlayBeep();
                    }
                    else
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
        }

        /// <summary>
        /// Forward steps the tether +1 in z and lowers the z offset by 1, keeping it at least -10.
        /// </summary>
        void Forward()
        {
            foreach (Decoration d in _decorations)
            {
                if (d.Positioning.Us.z >= -9)
                {
                    if (_decorationManager.ShiftDecoration(d, new Vector3i(0, 0, 1)))
                    {
                        d.Positioning.z -= 1;
                        GUISoundManager.GetSingleton().PlayBeep();
                    }
                    else
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
        }
    }
}
