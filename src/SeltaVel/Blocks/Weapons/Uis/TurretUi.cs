/*
 * Extends the generic weapon console for precision turrets. It takes the window built by the base
 * WeaponUi and appends a TurretTab bound to the same turret, so the turret settings appear after
 * the inherited tabs.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Weapons.Uis
{
  public class TurretUi : WeaponUi<Turret360Precision>
  {
    public TurretUi(Turret360Precision weapon)
      : base(weapon)
    {
    }

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
      var consoleWindow = base.BuildInterface(suggestedName);
      consoleWindow.AllScreens.Add(new TurretTab(consoleWindow, _focus));
      return consoleWindow;
    }
  }
}
