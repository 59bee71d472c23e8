/*
 * Builds one faction's tab in the enemy-spawn designer, where the player queues that faction's
 * designs and spawns or clears them. Build adds segments from top to bottom in the order it calls
 * its helpers: the key hint, team, distance, difficulty, type and sort rows, then the design grid
 * or a no-match message, then the buttons. Every widget reads and writes through lambdas on the
 * focused EnemySpawnFaction or its Spawner, so the tab keeps no spawn state of its own. The one
 * exception is the team choice, which sits in the static EnemySpawn.Team and so is shared by every
 * tab. Selecting the tab points that team at this faction and refilters the design list.
 */
using  SeltaVel.Core;
using  SeltaVel.Core.Id;
using  SeltaVel.Ftd.Planets.Factions.Designs;
using  SeltaVel.Localisation;
using  SeltaVel.Localisation.Runtime.FileManagers.Files;
using  SeltaVel.PlayerProfiles;
using  SeltaVel.Ui.Consoles;
using  SeltaVel.Ui.Consoles.Interpretters;
using  SeltaVel.Ui.Consoles.Interpretters.Simple;
using  SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using  SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using  SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using  SeltaVel.Ui.Consoles.Segments;
using  SeltaVel.Ui.Consoles.Styles;
using  SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Getters;
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Designer
{
  public class FactionTab : SuperScreen<EnemySpawnFaction>
  {
    /// <summary>
    /// Localisation file shared by every instance. The static constructor sets it, and each lookup
    /// also passes an English fallback text.
    /// </summary>
    public static ILocFile _locFile;

    static FactionTab()
    {
      _locFile = Loc.GetFile("Designer_FactionTab");
    }

    /// <summary>
    /// Stores a back-reference to this tab in focus.Ui. The tooltip text is formatted once, here,
    /// from the faction name as it is at construction.
    /// </summary>
    public FactionTab(ConsoleWindow window, EnemySpawnFaction focus)
      : base(window, focus)
    {
      focus.Ui = this;
      this.Name = new Content(this._focus.Faction.AbreviatedName, (IToolTip) new ToolTip(FactionTab._locFile.Format("Section_ViewAndSpawn_Tip", "View and spawn the designs of {0}", new object[1]
      {
        focus.Faction.Name
      }), 200f));
    }

    /// <summary>
    /// Builds a new delegate to OnTabSelected each time it is read.
    /// </summary>
    public override System.Action OnSelectTab
    {
      get
      {
        return new System.Action(this.OnTabSelected);
      }
    }

    /// <summary>
    /// Overwrites any team picked earlier in the team dropdown, including one picked on another
    /// faction's tab, because EnemySpawn.Team is static.
    /// </summary>
    private void OnTabSelected()
    {
      EnemySpawn.Team = this._focus.Faction.Id;
      // Refilters so that FilteredList matches the current difficulty, type and sort settings.
      this._focus.FilterDesigns();
    }

    /// <summary>
    /// Dark row background, looked up from ConsoleStyles again on every read rather than cached.
    /// </summary>
    private GUIStyle _background
    {
      get
      {
        return ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
      }
    }

    public ObjectId FactionId
    {
      get
      {
        return this._focus.Faction.Id;
      }
    }

    /// <summary>
    /// base.Build must run first. The segment calls below then fix the on-screen order, so
    /// reordering them moves rows. The key names in the hint come from the profile's current key
    /// bindings at build time.
    /// </summary>
    public override void Build()
    {
      base.Build();
      FtdKeyMap module = ProfileManager.Instance.GetModule<FtdKeyMap>();
      ScreenSegmentStandard introSegment = this.CreateStandardSegment();
      introSegment.SpaceBelow = 30f;
      introSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(FactionTab._locFile.Format("Display_RequestedInFrontOf", "Hold <<{0}>> (or {1}) to rotate the camera. Spawns will be requested in front of you. Use [ and ] to change tab.", new object[2]
      {
        module.GetKeyDef(KeyInputsFtd.bRotateCamera).ToString(false),
        module.GetKeyDef(KeyInputsFtd.bAltCameraRotation).ToString(false)
      })));
      this.SpawnTeam();
      this.SpawnDistance();
      this.Difficulty();
      this.BlueprintTypeDropDown();
      // FilteredList is read only here, so the grid reflects the last filter run before this
      // build.
      if (this._focus.FilteredList.Count > 0)
      {
        // Three-column table of design toggles, one per filtered design.
        ScreenSegmentTable segmentTable = this.CreateTableSegment(3, 100);
        // Left click calls AddSpawn and ignores the toggle's bool, so each click queues one more
        // copy. Right click calls RemoveSpawn. The toggle shows as on while at least one copy is
        // queued. The tooltip is built once per design through mEvalOnce, while the label is
        // rebuilt through M.m.
        foreach (WorldSpecificationFactionDesign design in this._focus.FilteredList)
          segmentTable.AddInterpretter<SubjectiveToggle<WorldSpecificationFactionDesign>>(new SubjectiveToggle<WorldSpecificationFactionDesign>(design, M.m<WorldSpecificationFactionDesign>((Func<WorldSpecificationFactionDesign, string>) (I =>
          {
            // ContainsUnit returns the number of queued copies, not a bool. For example, with two
            // copies queued the label becomes the design name followed by "<b>(x2)</b>". With none
            // queued it is the plain name, or an empty string if the name is null.
            int queuedCount = this._focus.Spawner.ContainsUnit(I);
            if (queuedCount <= 0)
              return this._focus.Spawner.NameDesign(I) ?? "";
            return string.Format("{0} <b>(x{1})</b>", this._focus.Spawner.NameDesign(I), queuedCount);
          })), M.mEvalOnce<WorldSpecificationFactionDesign>((Func<WorldSpecificationFactionDesign, IToolTip>) (I => this._focus.GetTooltip(I))), (Action<WorldSpecificationFactionDesign, bool>) ((I, b) => this._focus.Spawner.AddSpawn(I)), (Func<WorldSpecificationFactionDesign, bool, string>) null, (Func<WorldSpecificationFactionDesign, bool>) (I => this._focus.Spawner.ContainsUnit(I) > 0))).fnEffectRightClick = (Action<WorldSpecificationFactionDesign, bool>) ((I, b) => this._focus.Spawner.RemoveSpawn(I));
      }
      else
        ((ScreenSegmentAbstract) this.CreateStandardSegment()).AddInterpretter<StringDisplay>(StringDisplay.Quick(FactionTab._locFile.Get("Display_NoDesignsMatch", "No designs match your filter criteria")));
      // Gap between the design area and the action buttons.
      this.CreateSpace();
      this.ButtonsAtBottom();
    }

    /// <summary>
    /// Spawn and clear buttons on one dark row. Both act on the spawner and do nothing while the
    /// queue is empty.
    /// </summary>
    private void ButtonsAtBottom()
    {
      ScreenSegmentStandardHorizontal segment = this.CreateStandardHorizontalSegment();
      segment.BackgroundStyleWhereApplicable = this._background;
      SubjectiveButton<EnemySpawn> spawnButton = segment.AddInterpretter<SubjectiveButton<EnemySpawn>>(SubjectiveButton<EnemySpawn>.Quick(this._focus.Spawner, FactionTab._locFile.Get("Button_Spawn", "Spawn now"), FactionTab._locFile.Get("Button_Spawn_Tip", "Spawn the selected units and close the UI"), (Action<EnemySpawn>) (I =>
      {
        // Guards against spawning with an empty queue. FadeOut only dims the button and does not
        // stop the click.
        if (I.Spawns.Count <= 0)
          return;
        I.SpawnAll();
      })));
      // Dims the button whenever the spawn list has zero entries, for example after SpawnAll or
      // ClearAll empties it.
      spawnButton.FadeOut = M.m<EnemySpawn>((Func<EnemySpawn, bool>) (I => I.Spawns.Count == 0));
      SubjectiveButton<EnemySpawn> clearButton = segment.AddInterpretter<SubjectiveButton<EnemySpawn>>(SubjectiveButton<EnemySpawn>.Quick(this._focus.Spawner, FactionTab._locFile.Get("Button_ClearSelection", "Clear selection"), FactionTab._locFile.Get("Button_ClearSelection_Tip", "Wipe any spawns you have queued up"), (Action<EnemySpawn>) (I =>
      {
        if (I.Spawns.Count <= 0)
          return;
        I.ClearAll();
      })));
      // Same empty-queue fade as the spawn button.
      clearButton.FadeOut = M.m<EnemySpawn>((Func<EnemySpawn, bool>) (I => I.Spawns.Count == 0));
    }

    /// <summary>
    /// Indents the row by a blank one tenth of Screen.width, measured when the tab is built. The
    /// type options come from _focus.BlueprintType and the sort options from
    /// Spawner.SortByDropDown.
    /// </summary>
    private void BlueprintTypeDropDown()
    {
      ScreenSegmentStandardHorizontal standardHorizontal = this.CreateStandardHorizontalSegment();
      standardHorizontal.SpaceAbove = 20f;
      standardHorizontal.SpaceBelow = 20f;
      standardHorizontal.AddInterpretter<Blank>(new Blank((float) Screen.width * 0.1f));
      standardHorizontal.AddInterpretter<StringDisplay>(StringDisplay.Quick(FactionTab._locFile.Get("Display_Type", "Type"))).WrapText = new bool?(false);
      // Marks an entry as selected when it equals Spawner.DesignType, and applies a choice through
      // SetType on the faction rather than writing the spawner directly.
      DropDown<EnemySpawnFaction, enumBlueprintType> typeDropDown = standardHorizontal.AddInterpretter<DropDown<EnemySpawnFaction, enumBlueprintType>>(new DropDown<EnemySpawnFaction, enumBlueprintType>(this._focus, this._focus.BlueprintType, (Func<EnemySpawnFaction, enumBlueprintType, bool>) ((t, b) => t.Spawner.DesignType == b), (Action<EnemySpawnFaction, enumBlueprintType>) ((t, b) => t.SetType(b))));
      standardHorizontal.AddInterpretter<StringDisplay>(StringDisplay.Quick(FactionTab._locFile.Get("Display_Sort", "Sort"))).WrapText = new bool?(false);
      DropDown<EnemySpawnFaction, SortDesignBy> sortDropDown = standardHorizontal.AddInterpretter<DropDown<EnemySpawnFaction, SortDesignBy>>(new DropDown<EnemySpawnFaction, SortDesignBy>(this._focus, this._focus.Spawner.SortByDropDown, (Func<EnemySpawnFaction, SortDesignBy, bool>) ((I, s) => I.Spawner.SortMode == s), (Action<EnemySpawnFaction, SortDesignBy>) ((I, s) =>
      {
        // SortMode must be set before FilterDesigns so the refilter uses the new order.
        I.Spawner.SortMode = s;
        I.FilterDesigns();
      })));
    }

    /// <summary>
    /// Four difficulty toggles that share one pattern. Each label shows a value for that difficulty
    /// in brackets, taken from the faction's Easy, Medium, Hard or Godly member. Left click flips
    /// that difficulty with ToggleDifficulty, and right click makes it the only one selected with
    /// SetDifficulty. A toggle shows as on when the spawner's EnemySpawnDifficulty flags include
    /// that difficulty.
    /// </summary>
    private void Difficulty()
    {
      ScreenSegmentStandardHorizontal standardHorizontal = this.CreateStandardHorizontalSegment();
      standardHorizontal.BackgroundStyleWhereApplicable = this._background;
      StringDisplay stringDisplay = standardHorizontal.AddInterpretter<StringDisplay>(StringDisplay.Quick(FactionTab._locFile.Get("Display_Difficulty", "Difficulty:")));
      stringDisplay.WrapText = new bool?(false);
      stringDisplay.Justify = new TextAnchor?(TextAnchor.UpperLeft);
      // Unlike the other three, the Easy tooltip is one ToolTip instance passed to M.m rather than
      // a lambda that builds a new ToolTip.
      standardHorizontal.AddInterpretter<SubjectiveToggle<EnemySpawnFaction>>(new SubjectiveToggle<EnemySpawnFaction>(this._focus, M.m<EnemySpawnFaction>((Func<EnemySpawnFaction, string>) (I => FactionTab._locFile.Format("Toggle_Easy", "Easy [{0}]", new object[1]
      {
        I.Easy
      }))), M.m<EnemySpawnFaction>((IToolTip) new ToolTip(FactionTab._locFile.Get("Toggle_Easy_Tip", "Easy designs. Right click to make this the only selected difficulty. Easy designs have a (material cost weighted) strength between 0 and 0.25."), 200f)), (Action<EnemySpawnFaction, bool>) ((I, b) => I.ToggleDifficulty(EnemySpawnDifficulty.Easy)), (Func<EnemySpawnFaction, bool, string>) null, (Func<EnemySpawnFaction, bool>) (I => SpawnExtensions.HasAFlagNoGarbage(I.Spawner.EnemySpawnDifficulty, EnemySpawnDifficulty.Easy)))).fnEffectRightClick = (Action<EnemySpawnFaction, bool>) ((I, b) => I.SetDifficulty(EnemySpawnDifficulty.Easy));
      // Same pattern as Easy, with a tooltip lambda that builds a new ToolTip.
      standardHorizontal.AddInterpretter<SubjectiveToggle<EnemySpawnFaction>>(new SubjectiveToggle<EnemySpawnFaction>(this._focus, M.m<EnemySpawnFaction>((Func<EnemySpawnFaction, string>) (I => FactionTab._locFile.Format("Toggle_Medium", "Medium [{0}]", new object[1]
      {
        I.Medium
      }))), M.m<EnemySpawnFaction>((Func<EnemySpawnFaction, IToolTip>) (I => (IToolTip) new ToolTip(FactionTab._locFile.Get("Toggle_Medium_Tip", "Medium designs. Right click to make this the only selected difficulty. Medium designs have a (material cost weighted) strength between 0.25 and 0.5."), 200f))), (Action<EnemySpawnFaction, bool>) ((I, b) => I.ToggleDifficulty(EnemySpawnDifficulty.Medium)), (Func<EnemySpawnFaction, bool, string>) null, (Func<EnemySpawnFaction, bool>) (I => SpawnExtensions.HasAFlagNoGarbage(I.Spawner.EnemySpawnDifficulty, EnemySpawnDifficulty.Medium)))).fnEffectRightClick = (Action<EnemySpawnFaction, bool>) ((I, b) => I.SetDifficulty(EnemySpawnDifficulty.Medium));
      standardHorizontal.AddInterpretter<SubjectiveToggle<EnemySpawnFaction>>(new SubjectiveToggle<EnemySpawnFaction>(this._focus, M.m<EnemySpawnFaction>((Func<EnemySpawnFaction, string>) (I => FactionTab._locFile.Format("Toggle_Hard", "Hard [{0}]", new object[1]
      {
        I.Hard
      }))), M.m<EnemySpawnFaction>((Func<EnemySpawnFaction, IToolTip>) (I => (IToolTip) new ToolTip(FactionTab._locFile.Get("Toggle_Hard_Tip", "Hard designs. Right click to make this the only selected difficulty. Hard designs have a (material cost weighted) strength between 0.5 and 0.75."), 200f))), (Action<EnemySpawnFaction, bool>) ((I, b) => I.ToggleDifficulty(EnemySpawnDifficulty.Hard)), (Func<EnemySpawnFaction, bool, string>) null, (Func<EnemySpawnFaction, bool>) (I => SpawnExtensions.HasAFlagNoGarbage(I.Spawner.EnemySpawnDifficulty, EnemySpawnDifficulty.Hard)))).fnEffectRightClick = (Action<EnemySpawnFaction, bool>) ((I, b) => I.SetDifficulty(EnemySpawnDifficulty.Hard));
      standardHorizontal.AddInterpretter<SubjectiveToggle<EnemySpawnFaction>>(new SubjectiveToggle<EnemySpawnFaction>(this._focus, M.m<EnemySpawnFaction>((Func<EnemySpawnFaction, string>) (I => FactionTab._locFile.Format("Toggle_Godly", "Godly [{0}]", new object[1]
      {
        I.Godly
      }))), M.m<EnemySpawnFaction>((Func<EnemySpawnFaction, IToolTip>) (I => (IToolTip) new ToolTip(FactionTab._locFile.Get("Toggle_Godly_Tip", "Godly designs. Right click to make this the only selected difficulty. Godly designs have a (material cost weighted) strength between above 0.75"), 200f))), (Action<EnemySpawnFaction, bool>) ((I, b) => I.ToggleDifficulty(EnemySpawnDifficulty.Godly)), (Func<EnemySpawnFaction, bool, string>) null, (Func<EnemySpawnFaction, bool>) (I => SpawnExtensions.HasAFlagNoGarbage(I.Spawner.EnemySpawnDifficulty, EnemySpawnDifficulty.Godly)))).fnEffectRightClick = (Action<EnemySpawnFaction, bool>) ((I, b) => I.SetDifficulty(EnemySpawnDifficulty.Godly));
    }

    /// <summary>
    /// Dropdown of factions for the team to spawn on. Both the selection check and the setter
    /// ignore the spawner passed in and use the static EnemySpawn.Team, so a choice here changes
    /// the team for every faction tab until another tab's selection overwrites it.
    /// </summary>
    private void SpawnTeam()
    {
      ScreenSegmentStandardHorizontal standardHorizontal = this.CreateStandardHorizontalSegment();
      // Sets the same style that the _background property returns, looked up directly here.
      standardHorizontal.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
      StringDisplay stringDisplay = standardHorizontal.AddInterpretter<StringDisplay>(StringDisplay.Quick(FactionTab._locFile.Get("Display_SpawnOn", "Team to spawn on:")));
      stringDisplay.WrapText = new bool?(false);
      stringDisplay.Justify = new TextAnchor?(TextAnchor.UpperLeft);
      standardHorizontal.AddInterpretter<DropDown<EnemySpawn, ObjectId>>(new DropDown<EnemySpawn, ObjectId>(this._focus.Spawner, CommonDropDownMenus.FactionDropDown(false), (Func<EnemySpawn, ObjectId, bool>) ((I, id) => EnemySpawn.Team == id), (Action<EnemySpawn, ObjectId>) ((I, id) => EnemySpawn.Team = id)));
    }

    /// <summary>
    /// Distance row. The slider reads and writes Spawner.Distance, with the bounds 50 and 5000
    /// passed to the clamped float widget.
    /// </summary>
    private void SpawnDistance()
    {
      ScreenSegmentStandardHorizontal standardHorizontal = this.CreateStandardHorizontalSegment();
      standardHorizontal.AddInterpretter<StringDisplay>(StringDisplay.Quick(FactionTab._locFile.Get("Display_SpawnDistance", "Spawn distance:"))).WrapText = new bool?(false);
      standardHorizontal.BackgroundStyleWhereApplicable = this._background;
      // The label text keeps a {0} placeholder. The tooltip is built once, when the tab is built.
      standardHorizontal.AddInterpretter<SubjectiveFloatClampedWithNub<EnemySpawn>>(SubjectiveFloatClampedWithNub<EnemySpawn>.Quick(this._focus.Spawner, 50f, 5000f, 10f, M.m<EnemySpawn>((Func<EnemySpawn, float>) (I => I.Distance)), FactionTab._locFile.Get("Bar_InFrontOfCamera", "Spawn {0}m in front of camera"), (Action<EnemySpawn, float>) ((I, f) => I.Distance = f), (IToolTip) new ToolTip(FactionTab._locFile.Get("Bar_InFrontOfCamera_Tip", "Set the distance that the units you select will spawn at. They'll be placed in front of the camera"), 200f)));
    }
  }
}
