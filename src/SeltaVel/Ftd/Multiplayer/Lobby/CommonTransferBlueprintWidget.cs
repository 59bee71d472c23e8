/*
 * Lets a lobby player pick a blueprint from their own blueprint folder and upload it to the
 * server, either for their team or for everyone. The file browser is built on first use. Its
 * selection callback loads the chosen file into the selected-blueprint field, and ShowUi's button
 * row and visibility checks read that field on each draw. ShowUi fills the given screen. The
 * button row appears only once a blueprint is loaded, and the upload buttons give way to a grey
 * status button after sending or while the lobby counts down.
 */
using System;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Logger;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Lobby
{
	public class CommonTransferBlueprintWidget
	{
		private TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> _treeSelector
		{
			get
			{
				// Built on first access only, so the folder lookup and the callback wiring happen
				// once per widget.
				if (this.__treeSelector == null)
				{
					BlueprintFolder playerBlueprintFolderOnly = GameFolders.GetPlayerBlueprintFolderOnly();
					this.__treeSelector = FtdGuiUtils.GetFileBrowserFor(playerBlueprintFolderOnly);
					this.__treeSelector.SetOnSelectionChangedCallback(new Action<BlueprintFile>(this.UpdateFileData));
					this.__treeSelector.ScaleTheUi = false;
				}
				return this.__treeSelector;
			}
		}

		public void UpdateFileData(BlueprintFile file)
		{
			// A null or missing file clears the selection, which hides the whole button row
			// through its conditional display.
			if (file == null || !file.Exists)
			{
				this._selectedBlueprint = null;
				return;
			}
			this._selectedBlueprint = file.Load(true);
			// The cost is computed once, at selection time, with drones included.
			this._selectedBlueprint.CalculateResourceCost(ValueQueryType.IncludeDrones);
		}

		public void ShowUi(ConsoleUiScreen screen, TheLobby _focus, bool inStrategyTab)
		{
			screen.CreateHeader(CommonTransferBlueprintWidget._locFile.Get("Area_SelectDesignsToTransfer", "Select blueprints to share", true), null, InsertPosition.FirstSoft);
			if (!inStrategyTab)
			{
				screen.CreateStandardSegment(InsertPosition.FirstSoft).AddInterpretter<StringDisplay>(StringDisplay.Quick(CommonTransferBlueprintWidget._locFile.Get("Display_UploadBlueprints", "Upload blueprints to the server so that they can be assigned in the <<Strategy>> tab or spawned in game (depending on game mode).", true)));
			}
			else
			{
				screen.CreateStandardSegment(InsertPosition.FirstSoft).AddInterpretter<StringDisplay>(StringDisplay.Quick(CommonTransferBlueprintWidget._locFile.Get("Display_TakeAMoment", "Upload blueprints to the server so that they can be assigned below (<i>it may take a moment for uploaded designs to appear</i>)", true)));
			}
			ScreenSegmentTreeViewPopUp screenSegmentTreeViewPopUp = screen.AddSegment<ScreenSegmentTreeViewPopUp>(new ScreenSegmentTreeViewPopUp(screen, this._treeSelector), InsertPosition.FirstSoft);
			screenSegmentTreeViewPopUp.SpaceAbove = 20f;
			screenSegmentTreeViewPopUp.SpaceBelow = 20f;
			// Tree view height follows the window: 35% of screen height, truncated, so 1000 px
			// gives 350.
			screenSegmentTreeViewPopUp.Height = (int)((float)UnityEngine.Screen.height * 0.35f);
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = screen.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.SqueezeSides = true;
			// The lambda reads the field at draw time, so the row shows or hides as the selection
			// changes.
			screenSegmentStandardHorizontal.SetConditionalDisplay(() => this._selectedBlueprint != null);
			screenSegmentStandardHorizontal.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
			SubjectiveButton<TheLobby> uploadForTeamButton = screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButton<TheLobby>>(new SubjectiveButton<TheLobby>(_focus, M.m<TheLobby>(delegate(TheLobby I)
			{
				ILocFile locFile = CommonTransferBlueprintWidget._locFile;
				string name = "Button_UploadBlueprintForFaction";
				string @default = "Upload Blueprint For {0}";
				object[] arguments = new object[]
				{
					MultiplayerManager.Instance.Players.GetMyClientData().TeamInfo.FactionAbbreviation
				};
				return locFile.Format(name, @default, arguments);
			}), null, null, delegate(TheLobby I)
			{
				BlueprintTransfer.Instance.SendBlueprint(this._selectedBlueprint, Network.player, TransferUsage.OurTeam, -1);
			}, new string[0]));
			SubjectiveButton<TheLobby> uploadForEveryoneButton = screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButton<TheLobby>>(new SubjectiveButton<TheLobby>(_focus, M.m<TheLobby>((TheLobby I) => CommonTransferBlueprintWidget._locFile.Get("Button_UploadBlueprintForAnyone", "Upload Blueprint For Anyone To Use", true)), null, null, delegate(TheLobby I)
			{
				BlueprintTransfer.Instance.SendBlueprint(this._selectedBlueprint, Network.player, TransferUsage.Everyone, -1);
			}, new string[0]));
			SubjectiveButton<TheLobby> alreadyUploadedButton = screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButton<TheLobby>>(new SubjectiveButton<TheLobby>(_focus, M.m<TheLobby>(delegate(TheLobby I)
			{
				if (I.IsCountingDown)
				{
					return CommonTransferBlueprintWidget._locFile.Get("Button_CountingDown", "Counting down to launch", true);
				}
				return CommonTransferBlueprintWidget._locFile.Get("Button_DesignAlreadyUploaded", "Design already uploaded", true);
			}), null, null, delegate(TheLobby I)
			{
			}, new string[0]));
			// The status button has an empty click handler, and the grey colours set it apart from
			// the working upload buttons.
			alreadyUploadedButton.Color = M.m<TheLobby>(Color.grey);
			alreadyUploadedButton.TextColor = M.m<TheLobby>(Color.grey);
			// These conditions are exact complements: both upload buttons show only while the
			// selected blueprint is unsent and no countdown runs, otherwise only the status button
			// shows.
			uploadForTeamButton.SetConditionalDisplayFunction(() => !BlueprintTransfer.Instance.HasThisBeenSent(this._selectedBlueprint) && !_focus.IsCountingDown);
			uploadForEveryoneButton.SetConditionalDisplayFunction(() => !BlueprintTransfer.Instance.HasThisBeenSent(this._selectedBlueprint) && !_focus.IsCountingDown);
			alreadyUploadedButton.SetConditionalDisplayFunction(() => BlueprintTransfer.Instance.HasThisBeenSent(this._selectedBlueprint) || _focus.IsCountingDown);
		}

		public static ILocFile _locFile = Loc.GetFile("Multiplayer_GameLobbyGUI_TransferInterface");

		/// <summary>
		/// Backing field for _treeSelector; it stays null until the property is first read.
		/// </summary>
		private TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> __treeSelector;

		/// <summary>
		/// Null whenever no existing file is selected; set by UpdateFileData.
		/// </summary>
		private Blueprint _selectedBlueprint = null;
	}
}
