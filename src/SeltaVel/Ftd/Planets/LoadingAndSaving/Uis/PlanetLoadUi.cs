/*
 * Builds the planet loader console window around a PlanetLoad. The window has a tree view of
 * planet files and a details panel showing the selected planet's name and summary. Below them is a
 * load button labelled by GetLoadResult, which fades out while nothing is selected. Clicking the
 * button asks PlanetLoad to load the selection and then closes the window.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.TreeSelection;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.LoadingAndSaving.Uis
{
  public class PlanetLoadUi : ConsoleUi<PlanetLoad>
  {
    public static ILocFile _locFile = Loc.GetFile("Planets_LoadingAndSaving_PlanetLoadUI");

    public PlanetLoadUi(PlanetLoad focus)
      : base(focus)
    {
    }

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
      // The window is placed by fractions of the screen, not by pixel sizes, and the text prompt
      // is turned off below.
      ConsoleWindow cw = this.NewWindow(0, PlanetLoadUi._locFile.Get("WindowTitle", "Planet loader", true), new StandardFractional(0.05f, 0.05f, 0.35f, 0.9f));
      cw.DisplayTextPrompt = false;
      // The tree view segment works on the focus's TreeSelector, so a pick in the view changes the
      // selection that the load button and the details panel read.
      ScreenSegmentTreeViewPopUp planetTree = cw.Screen.AddSegment<ScreenSegmentTreeViewPopUp>(new ScreenSegmentTreeViewPopUp(cw.Screen, (ITreeSelectorGuiElement) this._focus.TreeSelector), InsertPosition.EndOfCurrentRow);
      planetTree.SpaceAbove = 20f;
      planetTree.SpaceBelow = 20f;
      ScreenSegmentStandard planetDetailsSegment = cw.Screen.CreateStandardSegment(InsertPosition.EndOfCurrentRow);
      planetDetailsSegment.SpaceAbove = 20f;
      // The name and summary lambdas read CurrentData without a null check. The conditional
      // display set below shows the segment only while CurrentData is not null.
      planetDetailsSegment.AddInterpretter<SubjectiveDisplay<PlanetLoad>>(SubjectiveDisplay<PlanetLoad>.Quick(this._focus, M.m<PlanetLoad>((Func<PlanetLoad, string>) (I => string.Format("<b>{0}</b>", I.TreeSelector.CurrentData.Header.Name))))).Justify = new TextAnchor?(TextAnchor.MiddleCenter);
      SubjectiveDisplay<PlanetLoad> summaryDisplay = planetDetailsSegment.AddInterpretter<SubjectiveDisplay<PlanetLoad>>(SubjectiveDisplay<PlanetLoad>.Quick(this._focus, M.m<PlanetLoad>((Func<PlanetLoad, string>) (I => I.TreeSelector.CurrentData.Header.Summary.ToString()))));
      planetDetailsSegment.SetConditionalDisplay((Func<bool>) (() => this._focus.TreeSelector.CurrentData != null));
      summaryDisplay.Justify = new TextAnchor?(TextAnchor.UpperLeft);
      cw.Screen.AddBackgroundImage();
      ScreenSegmentStandard loadSegment = cw.Screen.CreateStandardSegment(InsertPosition.EndOfCurrentRow);
      // The click handler calls LoadPressed and then DeactivateGui, so the window closes even when
      // no file was selected and only the failure sound plays.
      SubjectiveButton<PlanetLoad> loadButton = loadSegment.AddInterpretter<SubjectiveButton<PlanetLoad>>(new SubjectiveButton<PlanetLoad>(this._focus, M.m<PlanetLoad>((Func<PlanetLoad, string>) (I => I.GetLoadResult())), M.m<PlanetLoad>((IToolTip) new ToolTip(PlanetLoadUi._locFile.Get("Button_Load_Tip", "Click here to load the planet when once is selected", true), 200f)), (IVS<string, PlanetLoad>) null, (Action<PlanetLoad>) (I =>
      {
        I.LoadPressed();
        this.DeactivateGui();
      })));
      // Fading tests HasSelection, while the button text tests CurrentData for null.
      loadButton.FadeOut = M.m<PlanetLoad>((Func<PlanetLoad, bool>) (I => !I.TreeSelector.HasSelection));
      loadSegment.SpaceBelow = 40f;
      return cw;
    }
  }
}
