/*
 * Builds a character-sheet tab for fleet colors with three parts: four live color pickers bound to
 * the focused sheet's customisation module, one button per faction that copies that faction's four
 * fleet colors over the current ones, and four saved-scheme rows. The constructor only sets the
 * tab's label and tooltip, and Build creates every segment in sequence. Each picker, button, text
 * box and toggle reads and writes through _focus.CustomisationModule. A slot's lock state from
 * isProtected gates saving, renaming and editing that slot's colors, but not loading it.
 */
using SeltaVel.Core;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Skills
{
	public class ColorTab : SuperScreen<CharacterSheet>
	{
		/// <summary>
		/// The static constructor has already filled _locFile before this instance constructor
		/// runs, so the Get calls here can use it.
		/// </summary>
		public ColorTab(ConsoleWindow window, CharacterSheet focus) : base(window, focus)
		{
			Name = new Content(_locFile.Get("Button_FleetColors", "Fleet Colors"), new ToolTip(_locFile.Get("Button_FleetColors_Tip", "Set up your fleet colors so that you can share" +
																														" elements of the same paint job over all vehicles you control")));
		}

		/// <summary>
		/// Static and shared by every ColorTab, it is assigned once in the static constructor. Each
		/// Get or Format call pairs a key with English text.
		/// </summary>
		public static ILocFile _locFile;

		static ColorTab()
		{
			_locFile = Loc.GetFile("Avatar_Skills_CharacterSheetGUI");
		}


		public override void Build()
		{
			ScreenSegmentStandard explanationSegment = CreateStandardSegment();
			string explanation = _locFile.Get("String_32ColorSlotsPerVehicle", "There are 32 color slots per vehicle. The" +
			                                                                   " last 4 are the fleet colors and are" +
			                                                                   " the same for all ships in your fleet. They can be changed from any" +
			                                                                   " color picker tool and are saved with the profile. Increase the " +
			                                                                   "intensity to reduce the transparency.");

			explanationSegment.AddInterpretter(StringDisplay.Quick(explanation));

			explanationSegment.SpaceBelow = 30f;

			// The four pickers below fill this table in the order they are added.
			ScreenSegmentTable table = CreateTableSegment(2,2);
			table.SqueezeTable = false;
			// Live picker n edits FleetColors[n] and is labeled with CItoS(31 - n), so index 0
			// shows 31 and index 3 shows 28. Picker n writes through SetFleetColor(n, c) and not
			// by indexing the array.
			SubjectiveColorChanger<CharacterSheet> fleetColor0Changer = table.AddInterpretter(new SubjectiveColorChanger<CharacterSheet>(_focus, I =>
			{return _locFile.Format("Button_Click", "Click to change {0}" , StaticConstruct.CItoS(31));}, null,
				(I) => I.CustomisationModule.FleetColors[0], (I, c) => I.CustomisationModule.SetFleetColor(0, c)));

			SubjectiveColorChanger<CharacterSheet> fleetColor1Changer = table.AddInterpretter(new SubjectiveColorChanger<CharacterSheet>(_focus, (I) => {
				return _locFile.Format("Button_Click", "Click to change {0}",
					StaticConstruct.CItoS(30));
			}, null,
				I => I.CustomisationModule.FleetColors[1], (I, c) => I.CustomisationModule.SetFleetColor(1, c)));

			SubjectiveColorChanger<CharacterSheet> fleetColor2Changer = table.AddInterpretter(new SubjectiveColorChanger<CharacterSheet>(_focus, (I) => {
				return _locFile.Format("Button_Click", "Click to change {0}", StaticConstruct.CItoS(29)); },
				null,
				I => I.CustomisationModule.FleetColors[2], (I, c) => I.CustomisationModule.SetFleetColor(2, c)));

			SubjectiveColorChanger<CharacterSheet> fleetColor3Changer = table.AddInterpretter(new SubjectiveColorChanger<CharacterSheet>(_focus, (I) => {
				return _locFile.Format("Button_Click", "Click to change {0}", StaticConstruct.CItoS(28)); },
				null,
				I => I.CustomisationModule.FleetColors[3], (I, c) => I.CustomisationModule.SetFleetColor(3, c)));

			// The same sizing object goes to all four live pickers, so they share one prescribed
			// height.
			PixelSizingScaledToFontSize sizing = new PixelSizingScaledToFontSize(100f, 1f);

			fleetColor0Changer.PrescribedHeight = sizing;
			fleetColor1Changer.PrescribedHeight = sizing;
			fleetColor2Changer.PrescribedHeight = sizing;
			fleetColor3Changer.PrescribedHeight = sizing;

			CreateSpace();
			
			CreateHeader(_locFile.Get("Header_FactionPresets", "Faction presets"),
				new ToolTip(_locFile.Get("Header_FactionPresets_Tip", "Apply the color schemes of the planet's existing nations")));
			
			ScreenSegmentStandardHorizontal row = CreateStandardHorizontalSegment();
			// FactionCount bounds the loop and also indexes Factions, so Factions must hold at
			// least FactionCount entries.
			for (int i = 0; i < FactionSpecifications.i.FactionCount; i++)
			{
				var faction = FactionSpecifications.i.Factions[i];
				row.AddInterpretter(SubjectiveButton<FactionSpecificationFaction>.Quick(faction, faction.AbreviatedName,
					new ToolTip(_locFile.Format("Tip_PurposeOfThisIs", "Overwrite your current scheme with that of the {0}.",
						faction.Name)), I =>
					{
						// The button's faction comes from the per-iteration local, so each button
						// applies its own faction. colors needs at least four entries, and each
						// one goes through SetFleetColor, the same path the live pickers use.
						var colors = faction.FleetColors;
						_focus.CustomisationModule.SetFleetColor(0, colors[0]);
						_focus.CustomisationModule.SetFleetColor(1, colors[1]);
						_focus.CustomisationModule.SetFleetColor(2, colors[2]);
						_focus.CustomisationModule.SetFleetColor(3, colors[3]);
					}));
			}

			CreateSpace();
			CreateHeader(_locFile.Get("Header_SavedSchemes", "Your saved schemes"));


			// Each pass of the loop below adds eight interpretters (save, load, name, lock and
			// four colors), which matches the 8 passed here.
			ScreenSegmentTable segmentTable = CreateTableSegment(8, 10);
			segmentTable.SpaceBelow = 30;
			segmentTable.SqueezeTable = false;


			for (int i = 0; i < 4; i++)
			{
				var set = segmentTable.AddInterpretter<SubjectiveButton<int>>(new SubjectiveButton<int>(i, (I) => _locFile.Get("Button_Save", "Save"), I => new ToolTip(_locFile.Get("Tip_CurrentPlayerFleetColors", "Save your current player fleet colors into the given custom colors for later use")), null,
					I =>
					{
						// The action checks the lock itself, apart from the FadeOut set below. A
						// locked slot is therefore never overwritten by CacheOurColors when Save
						// is pressed.
						if (!_focus.CustomisationModule.isProtected(I))
							_focus.CustomisationModule.CacheOurColors(I);
					}));
				set.FadeOut = M.m<int>(I => _focus.CustomisationModule.isProtected(I));
				// Load has no lock check, so a locked scheme can still be applied to the fleet.
				var load = segmentTable.AddInterpretter<SubjectiveButton<int>>(new SubjectiveButton<int>(i, (I) => _locFile.Get("Button_Load", "Load"), I => new ToolTip(_locFile.Get("Tip_CustomColors", "Use the given custom colors for your fleet")), null,
					I => _focus.CustomisationModule.ApplyTheCache(I)));


				// The box shows GetName(I). Edits to a locked slot are dropped before SaveName is
				// called.
				var nameBox = segmentTable.AddInterpretter(TextInput<int>.Quick(i, 
					I => _focus.CustomisationModule.GetName(I), "", null,
					(I, s) =>
					{
						if (!_focus.CustomisationModule.isProtected(I))
							_focus.CustomisationModule.SaveName(I, s);
					}));
				nameBox.FadeOut = M.m<int>(I => _focus.CustomisationModule.isProtected(I));
				nameBox.WrapText = false;

				// The toggle both reads and sets the lock that the save, name and color widgets in
				// this row check.
				segmentTable.AddInterpretter(SubjectiveToggle<int>.Quick(i, _locFile.Get("Toggle_Protected", "Locked"), null,
					(I, b) => _focus.CustomisationModule.setProtected(I, b), I => _focus.CustomisationModule.isProtected(I)));

				// Saved picker n follows the live layout, labeled CItoSShort(31 - n). It writes by
				// indexing into the array that SavedFleetColors(I) returns, not through a setter.
				var savedColor0Changer = segmentTable.AddInterpretter(new SubjectiveColorChanger<int>(i,
					(I) => StaticConstruct.CItoSShort(31), null, I => _focus.CustomisationModule.SavedFleetColors(I)[0],
					(I, c) => { _focus.CustomisationModule.SavedFleetColors(I)[0] = c; }));
				// DoSomething is set to the inverse of the lock, so it is false while the slot is
				// locked. The same rule is set on each of the four saved pickers.
				savedColor0Changer.DoSomething = I => !_focus.CustomisationModule.isProtected(I);
				var savedColor1Changer = segmentTable.AddInterpretter(new SubjectiveColorChanger<int>(i,
					(I) => StaticConstruct.CItoSShort(30), null, I => _focus.CustomisationModule.SavedFleetColors(I)[1],
					(I, c) => { _focus.CustomisationModule.SavedFleetColors(I)[1] = c; }));
				savedColor1Changer.DoSomething = I => !_focus.CustomisationModule.isProtected(I);
				var savedColor2Changer = segmentTable.AddInterpretter(new SubjectiveColorChanger<int>(i,
					(I) => StaticConstruct.CItoSShort(29), null, I => _focus.CustomisationModule.SavedFleetColors(I)[2],
					(I, c) => { _focus.CustomisationModule.SavedFleetColors(I)[2] = c; }));
				savedColor2Changer.DoSomething = I => !_focus.CustomisationModule.isProtected(I);
				var savedColor3Changer = segmentTable.AddInterpretter(new SubjectiveColorChanger<int>(i,
					(I) => StaticConstruct.CItoSShort(28), null, I => _focus.CustomisationModule.SavedFleetColors(I)[3],
					(I, c) => { _focus.CustomisationModule.SavedFleetColors(I)[3] = c; }));
				savedColor3Changer.DoSomething = I => !_focus.CustomisationModule.isProtected(I);
			}
		}
	}
}
