/*
 * Draws a bottom-centre row of ten hotbar buttons each frame with immediate-mode GUILayout,
 * showing either the character's weapon items or build blocks. Both display methods call GetRect
 * first, which lazily creates the shared UiDef array and binds slot i to digit key (i+1)%10, so
 * the slots read 1 to 9 and then 0. The UiDef objects persist between frames, and their texture,
 * text and selection are refreshed from the current toolbar module on every call. Empty slots keep
 * a button-wide gap so that filled slots stay in place.
 */
using System;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Skills;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Elements;
using UnityEngine;
using SeltaVel.Ui.Displayer;
namespace SeltaVel.Ftd.Avatar.HUD
{
    internal class ToolBars
    {
        public ToolBars()
        {
            this._characterSheetKeyDef = ProfileManager.Instance.GetModule<FtdKeyMap>().GetKeyDef(KeyInputsFtd.CharacterSheet);
            this._weaponToolbar = ProfileManager.Instance.GetModule<MWeaponToolbar_Ftd>();
        }

        public int KeyButtonDimension
        {
            get
            {
                // The cast truncates the style dimension to whole pixels.
                return (int)ConsoleStyles.Instance.HudKeyButtonDimension;
            }
        }

        public Rect GetRect()
        {
            // The array is built on the first call only. The display methods index Elements right
            // after calling GetRect, and that call is what guarantees the array exists.
            if (this.Elements == null)
            {
                this.Elements = new UiDef[10];
                for (int i = 0; i < this.Elements.Length; i++)
                {
                    this.Elements[i] = new UiDef("tt" + i, Guid.Empty);
                    // Unity KeyCode 48 is Alpha0, so i=0 gives 49 (the 1 key) and i=9 gives 48+0
                    // (the 0 key).
                    this.Elements[i].AddLeftClickKeyPress(new KeyDef((KeyCode)(48 + (i + 1) % 10), KeyMod.None), ButtonType.OnPress);
                }
            }
            // For example, with a 40-pixel button the bar is 480 wide and starts at
            // Screen.width/2-240. Its top sits one button height plus BorderPixels above the
            // screen bottom.
            int barWidth = 12 * this.KeyButtonDimension;
            return new Rect((float)(Screen.width / 2 - barWidth / 2), (float)(Screen.height - ConsoleStyles.Instance.BorderPixels - this.KeyButtonDimension), (float)barWidth, (float)this.KeyButtonDimension);
        }

        public void DisplayCharacterItemToolBar()
        {
            GUILayout.BeginArea(this.GetRect());
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            for (int i = 0; i < 10; i++)
            {
                // Designer-only items are shown only in a single-player designer instance;
                // anywhere else their slot renders as empty.
                if (this._weaponToolbar.ToolbarItems[i] != null && (!this._weaponToolbar.ToolbarItems[i].DesignerOnly || InstanceSpecification.i.Header.IsSinglePlayerDesigner))
                {
                    // Text is cleared when SetTexture reports true, and the short name is used
                    // otherwise, so each button shows either a thumbnail or a name.
                    if (this.Elements[i].SetTexture(this._weaponToolbar.ToolbarItems[i].GetThumbnail()))
                    {
                        this.Elements[i].ButtonText = "";
                    }
                    else
                    {
                        this.Elements[i].ButtonText = string.Concat(this._weaponToolbar.ToolbarItems[i].ShortName);
                    }
                    this.Elements[i].SetSelected(this._weaponToolbar.SelectedSlot == i);
                    if (this.Elements[i].DisplayButton() == InputType.MouseClick)
                    {
                        // A click only asks the client interface to change slot. The highlight
                        // follows SelectedSlot on later frames.
                        ClientInterface.GetInterface().Get_I_world_cItem().ChangeItemSlot(i);
                    }
                }
                else
                {
                    // An empty slot still clears its texture and text and carries the selection
                    // state. A button-wide space then keeps the later slots aligned.
                    this.Elements[i].SetTexture(null);
                    this.Elements[i].ButtonText = "";
                    this.Elements[i].SetSelected(this._weaponToolbar.SelectedSlot == i);
                    GUILayout.Space((float)this.KeyButtonDimension);
                }
                // Flexible space goes only between slots and not after the last one, spreading the
                // buttons across the rect.
                if (i < 9)
                {
                    GUILayout.FlexibleSpace();
                }
            }
            // The character-sheet key is bound to the edit button on release, so pressing that key
            // acts as a click that opens the sheet.
            FtdUiDefs.PlayerToolbarEdit.AddLeftClickKeyPress(this._characterSheetKeyDef, ButtonType.OnRelease);
            InputType inputType = FtdUiDefs.PlayerToolbarEdit.DisplayButton();
            if (inputType == InputType.MouseClick)
            {
                new CharacterSheetUi(new CharacterSheet()).ActivateGui(GuiActivateType.SecondPrinciple);
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        public void DisplayBlockToolbar(cBuild cB)
        {
            GUILayout.BeginArea(this.GetRect());
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            // The block toolbar has no designer-only filter, and its clicks go to the given cBuild
            // rather than to the client interface.
            MBuildToolbar_Ftd module = ProfileManager.Instance.GetModule<MBuildToolbar_Ftd>();
            for (int i = 0; i < 10; i++)
            {
                if (module.ToolbarItems[i] != null)
                {
                    if (this.Elements[i].SetTexture(module.ToolbarItems[i].GetThumbnail()))
                    {
                        this.Elements[i].ButtonText = "";
                    }
                    else
                    {
                        this.Elements[i].ButtonText = string.Concat(module.ToolbarItems[i].DisplayName);
                    }
                    this.Elements[i].SetSelected(module.SelectedSlot == i);
                    if (this.Elements[i].DisplayButton() == InputType.MouseClick)
                    {
                        cB.ItemSelectionKeyPressed(i);
                    }
                }
                else
                {
                    this.Elements[i].ButtonText = "";
                    this.Elements[i].SetTexture(null);
                    this.Elements[i].SetSelected(module.SelectedSlot == i);
                    GUILayout.Space((float)this.KeyButtonDimension);
                }
                if (i < 9)
                {
                    GUILayout.FlexibleSpace();
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        private UiDef[] Elements = null;

        private readonly KeyDef _characterSheetKeyDef;

        private readonly MWeaponToolbar_Ftd _weaponToolbar;
    }
}
