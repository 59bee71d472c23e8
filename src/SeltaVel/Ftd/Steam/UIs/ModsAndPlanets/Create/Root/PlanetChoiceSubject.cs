/*
 * Holds a file browser over the player's planet folder and opens the upload window for its current
 * pick. GetLoadResult supplies the confirm button's label and adds the planet's header name once
 * one is selected.
 */
using System;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificNew;
using SeltaVel.Ui.Displayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.Root
{
	public class PlanetChoiceSubject
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Create_PlanetChoiceSubject");

		public TreeSelectorGuiElement<PlanetFile, PlanetFolder> TreeSelector;

		public PlanetChoiceSubject()
		{
			this.TreeSelector = FtdGuiUtils.GetFileBrowserFor(GameFolders.GetPlayerPlanetFolder());
			this.TreeSelector.ScaleTheUi = false;
			this.TreeSelector.SetOnSelectionChangedCallback(new Action<PlanetFile>(this.OnUpdate));
		}

		/// <summary>
		/// The browser calls this on every selection change. It does nothing here, so a subclass
		/// reacts by overriding it.
		/// </summary>
		protected virtual void OnUpdate(PlanetFile obj)
		{
		}

		public void SelectionConfirmed()
		{
			new UploadPlanetUi(new UploadPlanetSubject(this.TreeSelector.CurrentData)).ActivateGui(GuiActivateType.Stack);
		}

		public string GetLoadResult()
		{
			if (this.TreeSelector.CurrentData != null)
			{
				return PlanetChoiceSubject._locFile.Format("Return_ConfigureName", "Configure and submit {0}", new object[] { this.TreeSelector.CurrentData.Header.Name });
			}
			// With nothing selected there is no name to insert, so the plain label is used.
			return PlanetChoiceSubject._locFile.Get("Return_Configure", "Configure and submit", true);
		}
	}
}
