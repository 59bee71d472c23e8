/*
 * Builds the Content tab of the main menu: a 2 by 2 grid of planet tiles at the top, then Browse,
 * Vehicles, Mods and Planets sections, each made of a header, an info line and buttons. Every
 * button holds a lambda that runs against the MainMenu passed in as focus, so the tab only lays
 * out controls and hands each click back to that menu. All visible text comes from the
 * Menu_MainMenu_Content localisation file. Rows that reach the Steam workshop are added only when
 * SteamWrapper.Initialized is true at the moment Build runs.
 */
namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
    using SeltaVel.Ui.Consoles.Segments;
    using SeltaVel.Ui.Consoles.Styles;
    using SeltaVel.Ui.Tips;
    using System;
    using UnityEngine;

    public class MainMenuContentTab : MainMenuAbstractTab
    {
        /// <summary>
        /// Static, so the localisation file is looked up once for the class and shared by every
        /// instance; each Get call passes a key with English text alongside it.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Menu_MainMenu_Content");

        public MainMenuContentTab(ConsoleWindow window, SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
        {
            // The title and tooltip are fixed at construction, before Build adds any content.
            base.Name = new Content(_locFile.Get("WindowTitle", "Content", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Share and create content", true), 200f));
        }

        public override void Build()
        {
            // One value serves as both height and width for all four planet buttons, so each tile
            // is a 150 by 150 pixel square.
            float pixelAmount = 150f;
            // A 2 by 2 table holds exactly the four buttons added below, in the order Neter, Glao,
            // Ashes of the Empire, then the browse tile.
            ScreenSegmentTable planetTable = base.CreateTableSegment(2, 2);
            planetTable.SqueezeTable = true;
            ((ScreenSegmentAbstract) planetTable).SpaceAbove = this._topBottomSpace;
            // Planet tiles pass an empty label and rely on their texture; the colour lambda runs
            // against the menu, so the tile whose Is check returns true turns green while the
            // others stay white.
            planetTable.AddInterpretter<SubjectiveButtonWithTexture<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonWithTexture<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(""), M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(_locFile.Get("Planet_Neter_Tip", "Neter contains most of the game's core content and is the most complete of all of the planets.", true), 200f)), null, I => I.LoadNeter(), SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu._neterImage, new string[0]) { 
                PrescribedHeight = new PixelSizing(pixelAmount, Dimension.Height),
                PrescribedWidth = new PixelSizing(pixelAmount, Dimension.Width),
                Color = M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.IsNeter() ? Color.green : Color.white)
            });
            // Glao and Ashes of the Empire repeat the Neter tile with their own image, load call
            // and Is check.
            planetTable.AddInterpretter<SubjectiveButtonWithTexture<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonWithTexture<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(""), M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(_locFile.Get("Planet_Glao_Tip", "Glao is a tiny planet in comparison to Neter and has a single campaign which is a great alternative to the complex campaigns of Neter", true), 200f)), null, I => I.LoadGlao(), SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu._glaoImage, new string[0]) { 
                PrescribedHeight = new PixelSizing(pixelAmount, Dimension.Height),
                PrescribedWidth = new PixelSizing(pixelAmount, Dimension.Width),
                Color = M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.IsGlao() ? Color.green : Color.white)
            });
            planetTable.AddInterpretter<SubjectiveButtonWithTexture<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonWithTexture<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(""), M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(_locFile.Get("Planet_Ashes_Tip", "Ashes of the Empire is the prequel to the entire Neter story line. Before the current factions there were empires, rebels and secret wars being waged. Join in and make your mark on history.", true), 200f)), null, I => I.LoadAote(), SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu._aoteImage, new string[0]) { 
                PrescribedHeight = new PixelSizing(pixelAmount, Dimension.Height),
                PrescribedWidth = new PixelSizing(pixelAmount, Dimension.Width),
                Color = M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.IsAote() ? Color.green : Color.white)
            });
            // The browse tile passes a null texture and shows a three-line text label split by the
            // newlines instead; it sets no Color, so it never takes the green highlight.
            planetTable.AddInterpretter<SubjectiveButtonWithTexture<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(new SubjectiveButtonWithTexture<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(_locFile.Get("Planet_Browse", "Browse\nyour\nplanets", true)), M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(_locFile.Get("Planet_Browse_Tip", "Browse the other planets you have created/downloaded/installed", true), 200f)), null, I => I.OpenPlanetBrowser(), (Texture2D) null, new string[0]) { 
                PrescribedHeight = new PixelSizing(pixelAmount, Dimension.Height),
                PrescribedWidth = new PixelSizing(pixelAmount, Dimension.Width)
            });
            // The Browse header, info line and workshop button are added whether or not
            // SteamWrapper is initialised.
            this.MakeHeader(_locFile.Get("Header_Browse", "Browse", true), _locFile.Get("Header_Browse_Tip", "View the Steam workshop in a web browser", true));
            this.Info(_locFile.Get("Info_BlueprintsVehicles", "Browse the workshop for blueprints (vehicles), mods and planets.", true));
            // _first is set false right after the opening header and info line, so it is already
            // false for every later MakeHeader and Info call in this method.
            this._first = false;
            // This is the only button added with Button; every later button goes through
            // ButtonHorizontal followed by an EndHorizontalButton.
            base.Button<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_Workshop", "Browse workshop", true), _locFile.Get("Button_Workshop_Tip", "Browse the steam workshop for vehicles, planets and mods. Once subscribed you can download them using the buttons above.", true), R_Icons.MenuWorkshopBrowse.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.BrowseWorkshop())));
            // The whole Vehicles section, header included, depends on SteamWrapper.Initialized, so
            // without it the tab goes straight from Browse to Mods; its EndHorizontalButton sits
            // inside the if because no vehicle buttons exist otherwise.
            if (SteamWrapper.Initialized)
            {
                this.MakeHeader(_locFile.Get("Header_Vehicles", "Vehicles", true), _locFile.Get("Header_Vehicles_Tip", "Download and upload vehicle blueprints", true));
                this.Info(_locFile.Get("Info_DownloadVehicleBlueprints", "Download vehicle blueprints from the workshop or upload and manage your own", true));
                // Download and Upload share the MenuWorkshopVehicles icon and differ only in text
                // and in the menu method they call.
                base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_VehicleWorkshopDownload", "Download", true), _locFile.Get("Button_VehicleWorkshopDownload_Tip", "Download vehicles from the steam workshop that you have subscribed to.", true), R_Icons.MenuWorkshopVehicles.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.OpenVehicleWorkshopConsume())));
                base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_VehicleWorkshopUpload", "Upload", true), _locFile.Get("Button_VehicleWorkshopUpload_Tip", "Upload vehicles to the steam workshop, and edit them.", true), R_Icons.MenuWorkshopVehicles.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.OpenVehicleWorkshopCreate())));
                base.EndHorizontalButton();
            }
            // Unlike Vehicles, the Mods header, info line and Create button are always added; only
            // Download and Upload wait on SteamWrapper.
            this.MakeHeader(_locFile.Get("Header_Mods", "Mods", true), _locFile.Get("Header_Mods_Tip", "Download, create and upload mods", true));
            this.Info(_locFile.Get("Info_InstallFtdMods", "Download and install FTD mods or create your own.", true));
            base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_CreateMods", "Create", true), _locFile.Get("Button_CreateMods_Tip", "You can create mods right here inside the game", true), R_Icons.MenuCreateMods.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.OpenModdingUi())));
            if (SteamWrapper.Initialized)
            {
                base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_ModWorkshopDownload", "Download", true), _locFile.Get("Button_ModWorkshopDownload_Tip", "Download mods from the steam workshop that you have subscribed to.", true), R_Icons.MenuWorkshopMods.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.OpenModdingWorkshopConsume())));
                base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_ModWorkshopUpload", "Upload", true), _locFile.Get("Button_ModWorkshopUpload_Tip", "Upload and manage mods that you have made.", true), R_Icons.MenuWorkshopMods.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.OpenModdingWorkshopCreate())));
            }
            // EndHorizontalButton stays outside the if, so it runs both when the row holds Create
            // alone and when it holds all three buttons.
            base.EndHorizontalButton();
            // The Planets section repeats the Mods layout: Create always, Download and Upload only
            // with SteamWrapper, then an unconditional EndHorizontalButton.
            this.MakeHeader(_locFile.Get("Header_Planets", "Planets", true), _locFile.Get("Header_Planets_Tip", "Download, create and upload planets", true));
            this.Info(_locFile.Get("Info_MakeAPlanet", "Use the map editor to make a planet, or download some from the workshop.", true));
            base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_CreatePlanets", "Create", true), _locFile.Get("Button_CreatePlanets_Tip", "You can create planets right here inside the game", true), R_Icons.MenuCreatePlanets.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.OpenPlanetEditor())));
            if (SteamWrapper.Initialized)
            {
                base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_PlanetWorkshopDownload", "Download", true), _locFile.Get("Button_PlanetWorkshopDownload_Tip", "Download planets from the steam workshop that you have subscribed to,", true), R_Icons.MenuWorkshopPlanets.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.OpenPlanetWorkshopConsume())));
                base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_PlanetWorkshopUpload", "Upload", true), _locFile.Get("Button_PlanetWorkshopUpload_Tip", "Upload your own planets to the mod workshop, and edit those you have already submitted.", true), R_Icons.MenuWorkshopPlanets.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.OpenPlanetWorkshopCreate())));
            }
            base.EndHorizontalButton();
            // Done receives false here, while the multiplayer and single player tabs pass true.
            this.Done(false);
        }
    }
}
