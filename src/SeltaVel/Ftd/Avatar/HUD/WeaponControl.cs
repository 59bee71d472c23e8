/*
 * Draws the weapon-slot panel of the heads-up display with Unity's immediate-mode GUI layout. The
 * constructor attaches icons to button composites built by the field initialisers, and keeps the
 * gameplay profile module whose WeaponSlotOption chooses between a seven-button slot column and a
 * two-button AI and manual-control column. Each draw highlights the button for the current slot,
 * passes a left-clicked button's slot number to the world control's SetWeaponSlot, and lists
 * cannon, missile and laser fire counts beside the column.
 */
using System;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.StringGarbage;
using SeltaVel.Core.Units;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.GetTypes;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Object = System.Object;

namespace SeltaVel.Ftd.Avatar.HUD
{
    
    
    public class WeaponControl
    {
	    /// <summary>
	    /// Shared localisation file for every tooltip; the static constructor sets it before any
	    /// instance field initialiser reads it.
	    /// </summary>
	    public static ILocFile _locFile;

	    /// <summary>
	    /// Formats a slot's weapon count followed by a tab; the slot label lambdas skip it for a
	    /// count of zero and show a bare tab instead.
	    /// </summary>
	    private static StringComposerSingle<int> _totalComposer;

	    /// <summary>
	    /// Shared composer used by the three weapon-row labels to turn their Control value into
	    /// text.
	    /// </summary>
	    private static StringComposerSingle<Control> _composer;

	    static WeaponControl()
	    {
		    WeaponControl._totalComposer = new StringComposerSingle<int>("{0}\t");
		    WeaponControl._composer = new StringComposerSingle<Control>("");
		    WeaponControl._locFile = Loc.GetFile("Avatar_HUD_WeaponControl");
	    }

		  /// <summary>
		  /// Player profile module read on every draw to choose the slot layout; the constructor
		  /// fetches it once.
		  /// </summary>
		  private SeltaVel.PlayerProfiles.MGameplay_Ftd _options;

		  
		       
		  /// <summary>
		  /// Used only by the newer layout to hand all weapons to the AI; it is drawn with a count
		  /// of 0, and clicking it sets slot -1.
		  /// </summary>
		  public UiComposite<int> SlotAi = new UiComposite<int>("slotAi", new ToolTip(WeaponControl._locFile.Get("UI_SlotAI_Tip", "Unselect all weapons. This will allow the AI to fire all weapons.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>("\t"))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  /// <summary>
		  /// Bottom button of the old layout: drawn with 0, sets slot -1 when clicked, and sits at
		  /// index 0 of SlotsArray.
		  /// </summary>
		  private UiComposite<int> SlotNone = new UiComposite<int>("slot0", new ToolTip(WeaponControl._locFile.Get("UI_Slot0_Tip", "Unselect all weapons. This will allow the AI to fire all weapons.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>("\t"))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  /// <summary>
		  /// Old-layout button for slot 1, whose label shows that slot's weapon count: 3 gives "3"
		  /// then a tab, and 0 gives only a tab. Slots 2 to 5 below follow the same pattern.
		  /// </summary>
		  private UiComposite<int> Slot1 = new UiComposite<int>("slot1", new ToolTip(WeaponControl._locFile.Get("UI_Slot1_Tip", "Select weapon slot 1 for manual control. The total number of weapons in this slot (if any) is displayed here. The AI will be able to fire weapons in all other slots.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>((Func<int, string>) (I => I == 0 ? "\t" : WeaponControl._totalComposer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  private UiComposite<int> Slot2 = new UiComposite<int>("slot2", new ToolTip(WeaponControl._locFile.Get("UI_Slot2_Tip", "Select weapon slot 2 for manual control. The total number of weapons in this slot (if any) is displayed here. The AI will be able to fire weapons in all other slots.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>((Func<int, string>) (I => I == 0 ? "\t" : WeaponControl._totalComposer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  private UiComposite<int> Slot3 = new UiComposite<int>("slot3", new ToolTip(WeaponControl._locFile.Get("UI_Slot3_Tip", "Select weapon slot 3 for manual control. The total number of weapons in this slot (if any) is displayed here. The AI will be able to fire weapons in all other slots.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>((Func<int, string>) (I => I == 0 ? "\t" : WeaponControl._totalComposer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  private UiComposite<int> Slot4 = new UiComposite<int>("slot4", new ToolTip(WeaponControl._locFile.Get("UI_Slot4_Tip", "Select weapon slot 4 for manual control. The total number of weapons in this slot (if any) is displayed here. The AI will be able to fire weapons in all other slots.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>((Func<int, string>) (I => I == 0 ? "\t" : WeaponControl._totalComposer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  private UiComposite<int> Slot5 = new UiComposite<int>("slot5", new ToolTip(WeaponControl._locFile.Get("UI_Slot5_Tip", "Select weapon slot 5 for manual control. The total number of weapons in this slot (if any) is displayed here. The AI will be able to fire weapons in all other slots.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>((Func<int, string>) (I => I == 0 ? "\t" : WeaponControl._totalComposer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  /// <summary>
		  /// Top button of the old layout, labelled with the count across every slot; clicking it
		  /// sets slot 0.
		  /// </summary>
		  private UiComposite<int> SlotAll = new UiComposite<int>("slotAll", new ToolTip(WeaponControl._locFile.Get("UI_SlotAll_Tip", "Select all weapons for manual control. The total number of weapons in all slots is displayed here. The AI will be able to fire weapons in all other slots.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>((Func<int, string>) (I => I == 0 ? "\t" : WeaponControl._totalComposer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  /// <summary>
		  /// Newer-layout counterpart of SlotAll: it shows the total count, sets slot 0 when
		  /// clicked, and is highlighted while slot 0 is active.
		  /// </summary>
		  public UiComposite<int> SlotMe = new UiComposite<int>("slotMe", new ToolTip(WeaponControl._locFile.Get("UI_SlotMe_Tip", "Manually control all weapons. The total number of weapons you can control is displayed here. The AI will be able to fire weapons in all other slots.", true), 200f), new UiText<int>(SeltaVel.Ui.Consoles.Getters.M.m<int>((Func<int, string>) (I => I == 0 ? "\t" : WeaponControl._totalComposer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  /// <summary>
		  /// Highlight lookup for the old layout, indexed by slot number plus one; the constructor
		  /// replaces this array with a seven-entry one.
		  /// </summary>
		  private UiComposite<int>[] SlotsArray = new UiComposite<int>[6];

		  
		       
		  /// <summary>
		  /// Weapon row shown beside the slot column only when the ship has any cannons; the
		  /// missile and laser rows below work the same way.
		  /// </summary>
		  private UiComposite<Control> CannonFire = new UiComposite<Control>("cannonFire", new ToolTip(WeaponControl._locFile.Get("UI_CannonsThatCanFire_Tip", "Cannons that can fire", true), 200f), new UiText<Control>(SeltaVel.Ui.Consoles.Getters.M.m<Control>((Func<Control, string>) (I => WeaponControl._composer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  private UiComposite<Control> MissileFire = new UiComposite<Control>("missileFire", new ToolTip(WeaponControl._locFile.Get("UI_MissilesThatCanFire_Tip", "Missiles that can fire", true), 200f), new UiText<Control>(SeltaVel.Ui.Consoles.Getters.M.m<Control>((Func<Control, string>) (I => WeaponControl._composer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  
		       
		  private UiComposite<Control> LaserFire = new UiComposite<Control>("laserFire", new ToolTip(WeaponControl._locFile.Get("UI_LasersThatCanFire_Tip", "Lasers that can fire", true), 200f), new UiText<Control>(SeltaVel.Ui.Consoles.Getters.M.m<Control>((Func<Control, string>) (I => WeaponControl._composer.Make(I))))
		  {
		    SpaceForImage = true
		  });

		  /// <summary>
		  /// Attaches each button's icon texture, loaded from Resources by name. It then builds the
		  /// highlight lookup from the finished composites and fetches the gameplay options.
		  /// </summary>
		  public WeaponControl()
		  {
		    this.SlotNone.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slotNONE"), (Positioning) 0));
		    this.Slot1.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slot1"), (Positioning) 0));
		    this.Slot2.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slot2"), (Positioning) 0));
		    this.Slot3.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slot3"), (Positioning) 0));
		    this.Slot4.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slot4"), (Positioning) 0));
		    this.Slot5.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slot5"), (Positioning) 0));
		    this.SlotAll.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slotALL"), (Positioning) 0));
		    this.SlotMe.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slotME"), (Positioning) 0));
		    this.SlotAi.AddElement((IUiSingleAdditional<int>) new UiTex<int>(Resources.Load<Texture2D>("slotAI"), (Positioning) 0));
		    // The order matters because DrawWeaponSlots indexes this with Slot + 1: slot -1 maps
		    // to SlotNone at 0, slot 0 to SlotAll at 1, and slot 3 to Slot3 at 4.
		    this.SlotsArray = new UiComposite<int>[]
		    {
		      this.SlotNone,
		      this.SlotAll,
		      this.Slot1,
		      this.Slot2,
		      this.Slot3,
		      this.Slot4,
		      this.Slot5
		    };
		    this.CannonFire.AddElement((IUiSingleAdditional<Control>) new UiTex<Control>(Resources.Load<Texture2D>("cannon"), (Positioning) 0));
		    this.MissileFire.AddElement((IUiSingleAdditional<Control>) new UiTex<Control>(Resources.Load<Texture2D>("missile"), (Positioning) 0));
		    this.LaserFire.AddElement((IUiSingleAdditional<Control>) new UiTex<Control>(Resources.Load<Texture2D>("laser"), (Positioning) 0));
		    this._options = SeltaVel.PlayerProfiles.ProfileManager.Instance.GetModule<SeltaVel.PlayerProfiles.MGameplay_Ftd>();
		  }

      /// <summary>
      /// HUD key size taken from the console styles and cast to an int.
      /// </summary>
      public int KeyDimension => (int) ConsoleStyles.Instance.HudKeyDimension;

      /// <summary>
      /// Panel area starts one border width from the left at the top of the screen and is 400
      /// pixels wide. Its height is the screen height minus one border, so a 1080-pixel screen with
      /// a 10-pixel border gives 1070.
      /// </summary>
      public Rect GetRect()
      {
        return new Rect((float) ConsoleStyles.Instance.BorderPixels, 0.0f, 400f, (float) (Screen.height - ConsoleStyles.Instance.BorderPixels));
      }

      /// <summary>
      /// Entry point for a frame's draw; it only forwards the status to DrawWeaponSlots.
      /// </summary>
      public void DrawNow(WeaponStatusReturn weaponSlot)
      {
        
		this.DrawWeaponSlots(weaponSlot);
      }

      /// <summary>
      /// Must run during a GUI pass, since it opens and closes a layout area; in both branches
      /// every Begin call is matched by an End. The old layout expects wsr.Slot to be between -1
      /// and 5.
      /// </summary>
      public void DrawWeaponSlots(WeaponStatusReturn wsr)
      {
        if (this._options.WeaponSlotOption == WeaponSlotOptions.Old)
        {
          // Resets every old-layout button first, because the highlight stays on the composites
          // between draws and the previously selected slot would otherwise remain highlighted.
          for (int index = 0; index < this.SlotsArray.Length; ++index)
            this.SlotsArray[index].ColorChange = ColorChange.Others;
          this.SlotsArray[wsr.Slot + 1].ColorChange = ColorChange.Selected;
          GUILayout.BeginArea(this.GetRect());
          GUILayout.BeginHorizontal(Array.Empty<GUILayoutOption>());
          GUILayout.BeginVertical(Array.Empty<GUILayoutOption>());
          GUILayout.FlexibleSpace();
          // Buttons are drawn top to bottom from All down to None. A click calls SetWeaponSlot
          // within this same pass, while the highlight set above still shows the earlier slot
          // until the next draw.
          if (this.SlotAll.Draw(wsr.AllCount).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(0);
          if (this.Slot5.Draw(wsr.Slot5Count).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(5);
          if (this.Slot4.Draw(wsr.Slot4Count).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(4);
          if (this.Slot3.Draw(wsr.Slot3Count).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(3);
          if (this.Slot2.Draw(wsr.Slot2Count).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(2);
          if (this.Slot1.Draw(wsr.Slot1Count).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(1);
          if (this.SlotNone.Draw(0).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(-1);
          GUILayout.EndVertical();
          GUILayout.BeginVertical(Array.Empty<GUILayoutOption>());
          GUILayout.FlexibleSpace();
          this.DoWeaponGraphics(wsr);
          // All (slot 0) maps to 6, one above slot 5, matching its place above Slot5 in the
          // column; slot 2 passes 2 and slot -1 passes -1 to HudSize.
          int spacingSlot = wsr.Slot == 0 ? 6 : wsr.Slot;
          GUILayout.Space(ConsoleStyles.Instance.HudSize(spacingSlot));
          GUILayout.EndVertical();
          GUILayout.FlexibleSpace();
          GUILayout.EndHorizontal();
          GUILayout.EndArea();
        }
        else
        {
          // Newer layout: only slot 0 highlights SlotMe and only -1 highlights SlotAi, so slots 1
          // to 5 leave both buttons unhighlighted.
          this.SlotMe.ColorChange = wsr.Slot == 0 ? ColorChange.Selected : ColorChange.Others;
          this.SlotAi.ColorChange = wsr.Slot == -1 ? ColorChange.Selected : ColorChange.Others;
          GUILayout.BeginArea(this.GetRect());
          GUILayout.BeginHorizontal(Array.Empty<GUILayoutOption>());
          GUILayout.BeginVertical(Array.Empty<GUILayoutOption>());
          GUILayout.FlexibleSpace();
          if (this.SlotAi.Draw(0).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(-1);
          if (this.SlotMe.Draw(wsr.AllCount).LeftClicked())
            ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(0);
          GUILayout.EndVertical();
          GUILayout.BeginVertical(Array.Empty<GUILayoutOption>());
          GUILayout.FlexibleSpace();
          // In this layout the weapon rows get no slot-based spacing, so they sit at the bottom of
          // their column.
          this.DoWeaponGraphics(wsr);
          GUILayout.EndVertical();
          GUILayout.FlexibleSpace();
          GUILayout.EndHorizontal();
          GUILayout.EndArea();
        }
      }

      /// <summary>
      /// Draws a row only for weapon types the ship has, in cannon, missile, laser order from top
      /// to bottom. Each row's value is built fresh from the can-fire and can't-fire counts, so a
      /// ship with only lasers shows a single row.
      /// </summary>
      private void DoWeaponGraphics(WeaponStatusReturn wsr)
      {
        if (wsr.Cannon.Any)
          this.CannonFire.Draw(new Control(wsr.Cannon.CanFire, wsr.Cannon.CantFire));
        if (wsr.Missile.Any)
          this.MissileFire.Draw(new Control(wsr.Missile.CanFire, wsr.Missile.CantFire));
        if (!wsr.Laser.Any)
          return;
        this.LaserFire.Draw(new Control(wsr.Laser.CanFire, wsr.Laser.CantFire));
      }
    }
}
