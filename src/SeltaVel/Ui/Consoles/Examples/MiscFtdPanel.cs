/*
 * Builds the tab for the remaining options by passing properties of four parts of the MiscFtd
 * focus (Graphics, Gameplay, Autosave and Persistence) to OptionRows, one row per call, grouped
 * under headers. Each part is read from the focus once, when Build runs, and the rows keep that
 * object. If the focus is later given a new part, the rows go on editing the old one until the tab
 * is built again. Each Number call sets the clamp range and step of its bar.
 */
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// Options tab for the game's other settings: display, gameplay limits, spawning and vehicle
	/// autosave.
	/// </summary>
	public class MiscFtdPanel : SuperScreen<MiscFtd>
	{
		public MiscFtdPanel(ConsoleWindow window, MiscFtd focus) : base(window, focus)
		{
			Name = new Content("Misc", new ToolTip("Other options of From the Depths.", 200f));
		}

		public override void Build()
		{
			MGraphicOptions_Ftd graphics = _focus.Graphics;
			CreateHeader("Display", new ToolTip("What is drawn, and how.", 200f));
			OptionRows.Toggle(this, graphics, nameof(MGraphicOptions_Ftd.ComplexBlocks), "Draw blocks with their full detail.");
			OptionRows.Toggle(this, graphics, nameof(MGraphicOptions_Ftd.AllowShoulderCam), "Allow the over-the-shoulder camera.");
			OptionRows.Toggle(this, graphics, nameof(MGraphicOptions_Ftd.DisableWaterRemovalEffect), "Do not hide the water inside vehicles.");
			OptionRows.Toggle(this, graphics, nameof(MGraphicOptions_Ftd.HideFogOfWar), "Hide the fog of war on the map.");
			OptionRows.Choice(this, graphics, nameof(MGraphicOptions_Ftd.LootBeamDisplayMode), "When beams are shown over loot.");
			// The range is 0 to 2, where 1 is the usual length and 0.5 is half of it.
			OptionRows.Number(this, graphics, nameof(MGraphicOptions_Ftd.MissileTrailLengthFactor), 0f, 2f, 0.05f, "Length of missile trails as a fraction of the usual.");
			OptionRows.Toggle(this, graphics, nameof(MGraphicOptions_Ftd.ShowResourcesBarsForEnemies), "Show resource bars for enemy vehicles too.");
			OptionRows.Toggle(this, graphics, nameof(MGraphicOptions_Ftd.SlowMoExplode), "Slow the game down when a vehicle explodes.");
			// The lower bound of 1 keeps at least one block added per frame. If the property is an
			// int, OptionRows rounds the bar's value to a whole number.
			OptionRows.Number(this, graphics, nameof(MGraphicOptions_Ftd.BlocksPerFrameInSlowBuild), 1f, 100f, 1f, "Blocks added each frame while a vehicle builds slowly into the world.");

			MGameplay_Ftd gameplay = _focus.Gameplay;
			CreateHeader("Gameplay", new ToolTip("Rules of play and limits on projectiles.", 200f));
			OptionRows.Toggle(this, gameplay, nameof(MGameplay_Ftd.AllowBuiltInModification), "Allow the game's own designs to be changed and saved over.");
			OptionRows.Choice(this, gameplay, nameof(MGameplay_Ftd.AvatarMortalityOption), "Whether the player's avatar can die.");
			OptionRows.Choice(this, gameplay, nameof(MGameplay_Ftd.WeaponSlotOption), "How weapon slots are chosen.");
			OptionRows.Toggle(this, gameplay, nameof(MGameplay_Ftd.LoadIntoChair), "Start in the vehicle's chair when a vehicle is loaded.");
			OptionRows.Toggle(this, gameplay, nameof(MGameplay_Ftd.SlowBuild), "Vehicles spawned into the world build up block by block.");
			// The four projectile limits share a lower bound of 0. The two shell limits move in
			// steps of 50 up to 5000, and the other two in steps of 100 up to 10000.
			OptionRows.Number(this, gameplay, nameof(MGameplay_Ftd.ApsLimit), 0f, 5000f, 50f, "Most advanced cannon shells in flight at once.");
			OptionRows.Number(this, gameplay, nameof(MGameplay_Ftd.CramLimit), 0f, 5000f, 50f, "Most CRAM shells in flight at once.");
			OptionRows.Number(this, gameplay, nameof(MGameplay_Ftd.FragmentionLimit), 0f, 10000f, 100f, "Most fragments in flight at once.");
			OptionRows.Number(this, gameplay, nameof(MGameplay_Ftd.GenericLimit), 0f, 10000f, 100f, "Most other projectiles in flight at once.");

			// These rows still edit the gameplay part read above; only the header differs.
			CreateHeader("Spawning enemies", new ToolTip("Enemies spawned from the spawn menu.", 200f));
			OptionRows.Choice(this, gameplay, nameof(MGameplay_Ftd.SpawnDifficulty), "How hard the spawned enemies are.");
			OptionRows.Number(this, gameplay, nameof(MGameplay_Ftd.SpawnRange), 100f, 10000f, 100f, "Distance from the player at which enemies are spawned.");
			OptionRows.Choice(this, gameplay, nameof(MGameplay_Ftd.SpawnType), "The kind of vehicle spawned.");
			OptionRows.Choice(this, gameplay, nameof(MGameplay_Ftd.SortBy), "The order designs are listed in.");

			MVehicleAutosave autosave = _focus.Autosave;
			CreateHeader("Vehicle autosave", new ToolTip("Keeping copies of vehicles while they are built.", 200f));
			OptionRows.Choice(this, autosave, nameof(MVehicleAutosave.Mode), "When vehicles are saved automatically.");
			OptionRows.Choice(this, autosave, nameof(MVehicleAutosave.AutosaveType), "Which vehicles are saved automatically.");
			// This row cannot go below one latest save, while the count of older saves may be set
			// to 0.
			OptionRows.Number(this, autosave, nameof(MVehicleAutosave.LatestSlotsToPreserve), 1f, 20f, 1f, "How many of the latest saves are kept.");
			OptionRows.Number(this, autosave, nameof(MVehicleAutosave.HistorySlotsToPreserve), 0f, 50f, 1f, "How many older saves are kept.");

			MPersistence persistence = _focus.Persistence;
			CreateHeader("Campaign saves", new ToolTip("Where the campaign is saved.", 200f));
			// Ten slots, 0 to 9, in whole steps.
			OptionRows.Number(this, persistence, nameof(MPersistence.CampaignSaveSlot), 0f, 9f, 1f, "The save slot used for the campaign.");
		}
	}
}
