/*
 * Builds the weapon console tab that ties this weapon's firing to another weapon on the same main
 * construct, and sets the delay and wait sliders for that link. BuildDropDowns reads
 * MainWeaponsRestricted.WeaponsById and sorts every other weapon into type groups, plus a group
 * for weapons sharing the focus weapon's SubConstruct. Build refreshes those lists first, then
 * lays out one table row per non-empty group, the sync sliders and the info text. OnSelectTab
 * reruns the refresh whenever the tab is picked. Choosing an entry in any group writes its weapon
 * id into the one shared WeaponSyncData.SyncedWeaponId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Blocks.Weapons.Uis
{
  public class SyncTab : SuperScreen<ConstructableWeapon>
  {
    /// <summary>
    /// Static, so every SyncTab instance reads the same localisation file; each Get call passes an
    /// English default alongside its key.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Weapons_SyncPanel");
    /// <summary>
    /// Starts at the lowest float, so any LastChangeTime above it makes RefreshDropdownDataIfNeeded
    /// call BuildDropDowns.
    /// </summary>
    private float _lastRebuilt = -3.40282347E+38f;
    /// <summary>
    /// Each of the seven dropdowns carries a weapon id as its int value, or -1 for the "-"
    /// placeholder entry.
    /// </summary>
    private readonly DropDownMenuAlt<int> _turretDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
    private readonly DropDownMenuAlt<int> _apsDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
    private readonly DropDownMenuAlt<int> _cramDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
    private readonly DropDownMenuAlt<int> _missileDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
    private readonly DropDownMenuAlt<int> _pacDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
    private readonly DropDownMenuAlt<int> _laserDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
    private readonly DropDownMenuAlt<int> _simpleDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);

    public override Content Name
    {
      get
      {
        var file = _locFile;
        var id = "Tab_Sync";
        var defaultValue = "Synchronization";
        var ilocFile = file;
        var parameterName = id;
        var defaultText = defaultValue;
        var tabTitle = ilocFile.Get(parameterName, defaultText, true);
        var toolTip = new ToolTip(_locFile.Get("Tab_Sync_Tip", "Tie the firing of the weapon to another weapon on the craft", true), 200f);
        return new Content(tabTitle, toolTip, "sync");
      }
    }

    public override Action OnSelectTab { get; set; }

    public SyncTab(ConsoleWindow window, ConstructableWeapon focus)
      : base(window, focus)
    {
      // Refreshes the dropdown items when the tab is selected, not only when Build runs.
      OnSelectTab = RefreshDropdownDataIfNeeded;
    }

    /// <summary>
    /// The refresh must run first because BuildWeaponDropdowns reads each dropdown's ItemCount to
    /// decide which rows exist and how large the table is.
    /// </summary>
    public override void Build()
    {
      RefreshDropdownDataIfNeeded();
      BuildWeaponDropdowns();
      BuildConfigSection();
      BuildInfoSection();
    }

    private void BuildConfigSection()
    {
      var file = _locFile;
      var id = "Tab_Sync_Settings";
      var defaultValue = "Sync settings";
      var ilocFile = file;
      var parameterName = id;
      var defaultText = defaultValue;
      var headerText = ilocFile.Get(parameterName, defaultText, true);
      var tooltip = new ToolTip(_locFile.Get("Tab_Sync_Settings_Tip", "Configure how your weapon behaves, compared to the synced weapon", true), 200f);
      CreateHeader(headerText, tooltip);
      var screenSegmentStandard = CreateStandardSegment();
      // Each slider binds to a WeaponSyncData field chosen by the property name that its lambda
      // returns.
      var minDelayBar = screenSegmentStandard.AddInterpretter(Quick.Slider(_focus.WeaponSyncData, I => "MinDelay", null));
      var maxDelayBar = screenSegmentStandard.AddInterpretter(Quick.Slider(_focus.WeaponSyncData, I => "MaxDelay", null));
      // A value of exactly 100 is shown as "unlimited"; anything else is shown in seconds, so 2.5
      // becomes "2.5s" and 3 becomes "3s".
      var maxWaitBar = screenSegmentStandard.AddInterpretter(Quick.Slider(_focus.WeaponSyncData, I => "MaxWaitTime", I => I == 100f ? _locFile.Get("String_Unlimited", "unlimited", true) : I.ToString("0.##") + "s"));
      // The sliders fade while no weapon is chosen: the "-" entry stores -1, which fails the test
      // of being above zero.
      minDelayBar.FadeOut = M.m<Var<float>>(I => _focus.WeaponSyncData.SyncedWeaponId.Us <= 0);
      maxDelayBar.FadeOut = M.m<Var<float>>(I => _focus.WeaponSyncData.SyncedWeaponId.Us <= 0);
      maxWaitBar.FadeOut = M.m<Var<float>>(I => _focus.WeaponSyncData.SyncedWeaponId.Us <= 0);
    }

    private void BuildInfoSection()
    {
      CreateSpace(0);
      var screenSegmentStandard = CreateStandardSegment();
      screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_CascadeInfo", "If a parent weapon is destroyed its children will sync to the grandparent until it is repaired.\nIf parent wasn't synced to anything all attached weapons will fire freely.\n", true)));
      screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_SimultaneousInfo", "If 2 weapons are synced to each other with 0 minimum delay they will try to fire together,\nwith 1 frame difference between the shots.\n", true)));
      screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_MissileInfo", "A missile controller set to continuous mode with a stagger between missiles will sync each missile.", true)));
      screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Lasers", "Laser weapons taking laser energy from the same multi-purpose laser will really struggle to synchronise with each other. It\'s best not to try.", true)));
      CreateSpace(20);
    }

    private void BuildWeaponDropdowns()
    {
      var file = _locFile;
      var id = "Tab_Sync_TargetHeader";
      var defaultValue = "Weapon to sync to, by ID";
      var ilocFile = file;
      var parameterName = id;
      var defaultText = defaultValue;
      var headerText = ilocFile.Get(parameterName, defaultText, true);
      var tooltip = new ToolTip(_locFile.Get("Tab_Sync_TargetHeader_Tip", "Weapon this one will adjust firing rate to", true), 200f);
      CreateHeader(headerText, tooltip);
      // Each non-empty list starts with the "-" placeholder, so a count above 1 means at least one
      // real weapon shares the subconstruct. The row is hidden when the focus has no SubConstruct,
      // because BuildDropDowns would then match every weapon whose SubConstruct is also null.
      var sameTurret = _focus.SubConstruct != null && _turretDropDown.ItemCount > 1;
      // Mathf.Min(count, 1) adds one row for each non-empty group, and the leading 1 is the filler
      // row added at the end. For example, a turret weapon with a turret neighbour, APS cannons
      // and lasers gives 1+1+1+1 = 4 rows.
      var largest = 1 + (sameTurret ? 1 : 0) + Mathf.Min(_apsDropDown.ItemCount, 1) + Mathf.Min(_cramDropDown.ItemCount, 1) + Mathf.Min(_missileDropDown.ItemCount, 1) + Mathf.Min(_pacDropDown.ItemCount, 1) + Mathf.Min(_laserDropDown.ItemCount, 1) + Mathf.Min(_simpleDropDown.ItemCount, 1);
      var screenSegmentTable = CreateTableSegment(2, largest);
      screenSegmentTable.SqueezeTable = true;
      screenSegmentTable.SpaceAbove = 10f;
      if (sameTurret)
        AddTableRow(screenSegmentTable, _locFile.Get("Tab_Sync_SameTurret", "Weapons on the same turret", true), _turretDropDown);
      if (_apsDropDown.ItemCount > 0)
        AddTableRow(screenSegmentTable, _locFile.Get("Tab_Sync_Aps", "APS cannons", true), _apsDropDown);
      if (_cramDropDown.ItemCount > 0)
        AddTableRow(screenSegmentTable, _locFile.Get("Tab_Sync_Cram", "CRAM cannons", true), _cramDropDown);
      if (_missileDropDown.ItemCount > 0)
        AddTableRow(screenSegmentTable, _locFile.Get("Tab_Sync_Missile", "Missile controllers", true), _missileDropDown);
      if (_pacDropDown.ItemCount > 0)
        AddTableRow(screenSegmentTable, _locFile.Get("Tab_Sync_Pac", "Particle cannons", true), _pacDropDown);
      if (_laserDropDown.ItemCount > 0)
        AddTableRow(screenSegmentTable, _locFile.Get("Tab_Sync_Laser", "Lasers", true), _laserDropDown);
      if (_simpleDropDown.ItemCount > 0)
        AddTableRow(screenSegmentTable, _locFile.Get("Tab_Sync_Simple", "Simple weapons", true), _simpleDropDown);
      // These two empty cells make up the final row and give its columns minimum widths of 300 and
      // 400 pixels.
      screenSegmentTable.AddInterpretter(new SeltaVel.Ui.Consoles.Interpretters.Empty
      {
        PrescribedMinWidth = new PixelSizing(300f)
      });
      screenSegmentTable.AddInterpretter(new SeltaVel.Ui.Consoles.Interpretters.Empty
      {
        PrescribedMinWidth = new PixelSizing(400f)
      });
    }

    private void RefreshDropdownDataIfNeeded()
    {
      // The lists are rebuilt only when the construct's weapon set changed after _lastRebuilt.
      if (_lastRebuilt < _focus.MainConstruct.MainWeaponsRestricted.LastChangeTime)
        BuildDropDowns();
    }

    /// <summary>
    /// The focus weapon is skipped, so a weapon can never be synced to itself. Every other weapon
    /// lands in exactly one type list, and in the turret list as well when it shares the focus
    /// weapon's SubConstruct.
    /// </summary>
    private void BuildDropDowns()
    {
      var weaponsById = _focus.MainConstruct.MainWeaponsRestricted.WeaponsById;
      var turretItems = new List<DropDownMenuAltItem<int>>();
      var apsItems = new List<DropDownMenuAltItem<int>>();
      var cramItems = new List<DropDownMenuAltItem<int>>();
      var missileItems = new List<DropDownMenuAltItem<int>>();
      var pacItems = new List<DropDownMenuAltItem<int>>();
      var laserItems = new List<DropDownMenuAltItem<int>>();
      var simpleItems = new List<DropDownMenuAltItem<int>>();
      foreach (var idEntry in weaponsById)
      {
        var weapon = idEntry.Value;
        if (this._focus!=weapon)
        {
          var name = weapon.Name;
          // The switch takes the first matching case, so the case order decides the group for a
          // weapon that matches several types.
          switch (weapon)
          {
            case AdvCannonFiringPiece _:
              AddEmptyItemIfNeeded(apsItems);
              // APS, CRAM and missile entries use a generic localised name in place of
              // weapon.Name. That same name is reused below for the turret list.
              name = _locFile.Get("String_ApsFiringPiece", "APS firing piece", true);
              apsItems.Add(GetWeaponDropdownItem(idEntry, name));
              break;
            case CannonFiringPiece _:
              AddEmptyItemIfNeeded(cramItems);
              name = _locFile.Get("String_CramFiringPiece", "CRAM firing piece", true);
              cramItems.Add(GetWeaponDropdownItem(idEntry, name));
              break;
            case MissileControl _:
              AddEmptyItemIfNeeded(missileItems);
              name = _locFile.Get("String_MissileController", "Missile controller", true);
              missileItems.Add(GetWeaponDropdownItem(idEntry, name));
              break;
            // Melee-lens particle cannons fail this guard and fall through to the simple weapons
            // group.
            case ParticleCannon _ when !(weapon is ParticleCannonMeleeLens):
              AddEmptyItemIfNeeded(pacItems);
              pacItems.Add(GetWeaponDropdownItem(idEntry));
              break;
            case ConventionalLaser _:
              AddEmptyItemIfNeeded(laserItems);
              laserItems.Add(GetWeaponDropdownItem(idEntry));
              break;
            default:
              AddEmptyItemIfNeeded(simpleItems);
              simpleItems.Add(GetWeaponDropdownItem(idEntry));
              break;
          }
          if (_focus.SubConstruct == weapon.SubConstruct)
          {
            AddEmptyItemIfNeeded(turretItems);
            turretItems.Add(GetWeaponDropdownItem(idEntry, name));
          }
        }
      }
      // SetItems replaces each dropdown's whole item list, so weapons that have been removed
      // disappear on every rebuild.
      _turretDropDown.SetItems(turretItems.ToArray());
      _apsDropDown.SetItems(apsItems.ToArray());
      _cramDropDown.SetItems(cramItems.ToArray());
      _missileDropDown.SetItems(missileItems.ToArray());
      _pacDropDown.SetItems(pacItems.ToArray());
      _laserDropDown.SetItems(laserItems.ToArray());
      _simpleDropDown.SetItems(simpleItems.ToArray());
    }

    /// <summary>
    /// Puts the "-" entry (value -1) at the front of a list only when its first weapon arrives, so
    /// a list is either empty or holds at least two items.
    /// </summary>
    private void AddEmptyItemIfNeeded(List<DropDownMenuAltItem<int>> list)
    {
      if (list.Count != 0)
        return;
      list.Add(new DropDownMenuAltItem<int>
      {
        Name = "-",
        ToolTip = null,
        ObjectForAction = -1
      });
    }

    /// <summary>
    /// Builds a label of the form "&lt;id name&gt;   |   &lt;name&gt; &lt;warning&gt;", whose value
    /// is the dictionary key. The warning is added only when both the focus weapon and this entry
    /// are ConventionalLasers with the same non-null LaserPromisedTo.
    /// </summary>
    private DropDownMenuAltItem<int> GetWeaponDropdownItem(KeyValuePair<int, ConstructableWeapon> idEntry, string nameOverride = null)
    {
      var sameLaserMessage = "";
      if (idEntry.Value is ConventionalLaser idEntryLaser && _focus is ConventionalLaser focusLaser && (focusLaser.LaserPromisedTo == idEntryLaser.LaserPromisedTo && idEntryLaser.LaserPromisedTo != null))
        sameLaserMessage = _locFile.Get("SameLaserSource", "<color=red><b>[same laser source, avoid!]</b></color>", true);
      return new DropDownMenuAltItem<int>
      {
        Name = idEntry.Value.IdSet.ParseName(true) + "   |   " + (nameOverride ?? idEntry.Value.Name) + " " + sameLaserMessage,
        ToolTip = null,
        ObjectForAction = idEntry.Key
      };
    }

    private void AddTableRow(
      ScreenSegmentTable table,
      string label,
      DropDownMenuAlt<int> dropDown)
    {
      dropDown.RunSelectOnInvalidIndex = false;
      var stringDisplay = StringDisplay.Quick(label);
      // The first lambda marks as selected the item whose value equals the current SyncedWeaponId.
      // The second lambda writes the chosen id and clears SyncedWeaponLoaded. Every group's row
      // writes the same field, so a choice in one group replaces a choice made in another.
      var dropDownInterpretter = new SeltaVel.Ui.Consoles.Interpretters.Simple.DropDown<ConstructableWeapon, int>(_focus, dropDown, (I, f) => I.WeaponSyncData.SyncedWeaponId == f, (I, f) =>
      {
        I.WeaponSyncData.SyncedWeaponId.Us = f;
        I.WeaponSyncData.SyncedWeaponLoaded = false;
      });
      stringDisplay.PrescribedMinWidth = new PixelSizing(400f);
      dropDownInterpretter.PrescribedMinWidth = new PixelSizing(400f);
      table.AddInterpretter(stringDisplay);
      table.AddInterpretter(dropDownInterpretter);
    }
  }
}
