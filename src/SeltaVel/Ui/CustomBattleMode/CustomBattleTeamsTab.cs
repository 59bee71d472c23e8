/*
 * Builds the teams tab as one three-column table per team: a delete button, a name button and a
 * player-team toggle. Clicking a name selects that team and opens a `TeamSetupUi` popup for it.
 * Clicking the same name again, or deleting the selected team, closes the popup. Right-clicking a
 * name opens a rename dialog. `_selectedTeam` records which team the popup shows, and every change
 * rebuilds both the screen and the popup.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;
namespace SeltaVel.Ui.CustomBattleMode
{
    class CustomBattleTeamsTab : CustomBattleTabAbstract
    {
        public static ILocFile _locFile;
        
        /// <summary>
        /// Null whenever no team popup is open.
        /// </summary>
        private CustomBattleSetupTeam _selectedTeam = null;
 

        public override Content Name => new(_locFile.Get("Tab_Teams", "Teams", true), new ToolTip(_locFile.Get("Tab_Teams_Tip", "Set up the teams here", true), 200));
        
        static CustomBattleTeamsTab()
        {
            _locFile = Loc.GetFile("CustomBattles_TeamsTab");
        }

        public CustomBattleTeamsTab(CustomBattleSetupUi parent, ConsoleWindow window, CustomBattleSettings focus) : base(parent, window, focus)
        {
        }

      
        public override void Build()
        {
            foreach (CustomBattleSetupTeam team in _focus.Teams)
            {
                // One three-column table per team, holding its delete button, name button and
                // player toggle.
                ScreenSegmentTable table = CreateTableSegment(3);
                table.SqueezeTable = false;
                //inverts the rows and columns for minimum height
                table.eTableOrder = ScreenSegmentTable.TableOrder.RowMajor;
                // Uses the larger of the hud key size and the common style height, so the square
                // delete button and the row height fit both.
                float size = Mathf.Max(ConsoleStyles.Instance.HudKeyDimension, ConsoleStyles.Instance.HeightOfCommonStyles);
                var standardButtonDimensionY = new PixelSizing(size,Dimension.y);
                var standardButtonDimensionX = new PixelSizing(size,Dimension.x);
                
                // The delete button has an empty label and a square size taken from `size`.
                table.AddInterpretter(new SubjectiveButtonSpecialDelete<CustomBattleSetupTeam>(team, M.m<CustomBattleSetupTeam>(new ToolTip(_locFile.Get("Button_DeleteThisTeam_Tip", "Delete this team", true),200)),M.m<CustomBattleSetupTeam>(""),  I => RemoveTeam(I)){PrescribedHeight = standardButtonDimensionY,PrescribedWidth = standardButtonDimensionX});
                
                //make a button with the name of the team, set it as cyan if this popup is showing it
                var teamSelect = SubjectiveButton<CustomBattleSetupTeam>.Quick(team, $"{team.Name}",  new ToolTip(_locFile.Get("Button_SelectThisTeam_Tip", "select this team", true), 200),
                    t => SelectTeam(t));
                // Re-evaluated for each team, so the name turns cyan only for the team whose popup
                // is open.
                teamSelect.TextColor = M.m<CustomBattleSetupTeam>(I => IsSelected(I) ? Color.cyan : Color.white);
                teamSelect.fnEffectRightClick = t => RenamePopup(t);
                teamSelect.PrescribedHeight = standardButtonDimensionY;
                table.AddInterpretter(teamSelect);
                
                //add a toggle that marks this team as the one the player controls
                var playerTeamPicker = SubjectiveToggle<CustomBattleSetupTeam>.Quick(team, _locFile.Get("Toggle_PlayerTeam", "Player team", true), new ToolTip(_locFile.Get("Toggle_PlayerTeam_Tip", "Set this team as the player team", true), 200), (t, b) =>
                {
                    // A toggle on a team that is already the player team clears the player team.
                    // Otherwise the team becomes the player team and `SetPlayerTeam` clears the
                    // flag on all the others.
                    if(b)
                    {
                        if (t.IsPlayerTeam) _focus.SetPlayerTeam(null);
                        else _focus.SetPlayerTeam(t);
                    }
                    else if (t.IsPlayerTeam) _focus.SetPlayerTeam(null);
                }, t=>t.IsPlayerTeam);
                
                // The width scales with font size, while the height matches the other buttons in
                // the row.
                playerTeamPicker.PrescribedWidth = new PixelSizingScaledToFontSize(200, Dimension.x);
                playerTeamPicker.PrescribedHeight = standardButtonDimensionY;
                table.AddInterpretter(playerTeamPicker);



            }
            
            
            CreateSpace(10);
            
            var addTeamSegment = CreateStandardSegment();
            // The new team is selected at once, which opens its setup popup.
            addTeamSegment.AddInterpretter(SubjectiveButton<CustomBattleSettings>.Quick(_focus, _locFile.Get("Button_AddTeam", "Add team", true), new ToolTip(_locFile.Get("Button_AddTeam_Tip", "Add an extra team", true),200), (settings) => AddTeam()));
        }



        private void RenamePopup(CustomBattleSetupTeam team)
        {
            // Prefills the dialog with the current name; a false flag leaves the team unchanged.
            GuiPopUp.Instance.Add(new PopupTextInput(_locFile.Get("Popup_RenameTeam", "Rename team", true), _locFile.Format("String_Rename", "Rename {0}", team.Name), team.Name, _locFile.Get("String_TeamName", "Team name:", true), (s,b) =>
            {
                if (!b) return;
                team.Rename(s);
                RebuildScreenAndPopup();
            }));
        }

        private bool IsSelected(CustomBattleSetupTeam team)
        {
            return _selectedTeam == team;
        }

        private void AddTeam()
        {
            SelectTeam(_focus.AddTeam());
        }

        private void RemoveTeam(CustomBattleSetupTeam team)
        {
            // Selection is cleared before removal so the popup for a deleted team closes first.
            if (team == _selectedTeam) SelectTeam(null);
            _focus.RemoveTeam(team);
            RebuildScreenAndPopup();
        }

        private void SelectTeam(CustomBattleSetupTeam team)
        {
            // Null or the already selected team both close the popup, so clicking a selected name
            // toggles it off.
            if (team == null || team == _selectedTeam)
            {
                _selectedTeam = null;
                DeactivatePopup();
            }
            else
            {
                _selectedTeam = team;
                // Passes this tab to the popup along with the settings and the team.
                PopThisUp(new TeamSetupUi(_focus,  team, this));
            }

            RebuildScreenAndPopup();
        }
    }
}
