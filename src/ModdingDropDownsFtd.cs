/*
 * Builds a fixed set of localised drop-down menus over game enums for modding screens, and exposes
 * each one as a static property. The localisation file field is initialised first. The static
 * constructor then creates every menu and fills it with items, each pairing a looked-up label and
 * tooltip with one enum value. Because this is a static constructor, it runs once, on the first
 * access to any static member of the class. Every label is therefore looked up at that moment, and
 * the same menu objects are handed to every reader afterwards. If that constructor throws, the
 * runtime raises a TypeInitializationException on that access and on every later access to the
 * class.
 */
using SeltaVel.Blocks;
using SeltaVel.Core.Enumerations;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using UnityEngine;

/// <summary>
/// Assorted static drop downs for use in modding UI's- with localisation support.
/// </summary>
public static class ModdingDropDownsFtd
{
    /// <summary>
    /// The localisation file.
    /// </summary>
    public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Modding_DropDowns");
	
	/// <summary>
	/// Explosion size menu holding six enumBlockExplosion entries, from none to huge. It is
	/// assigned only in the static constructor, and the private setter stops other classes from
	/// replacing it.
	/// </summary>
	public static DropDownMenuAlt<enumBlockExplosion> DDM_ExplosionSize { get; private set; }
	
	/// <summary>
	/// Menu over the three YesNo members, labelled as rules for placing a block on subconstructs
	/// rather than as a plain yes or no.
	/// </summary>
	public static DropDownMenuAlt<YesNo> DDM_YesNoDepends { get; private set; }
	
	/// <summary>
	/// Menu over four enumItemType members: block, constructable, subconstructable and
	/// subconstructableActiveBlock.
	/// </summary>
	public static DropDownMenuAlt<enumItemType> DDM_ItemType { get; private set; }
	
	/// <summary>
	/// Complexity tier menu with four entries, dayOne, simple, complex and endGame. The property
	/// name is used as spelled, Compexity, and callers must use that spelling.
	/// </summary>
	public static DropDownMenuAlt<Complexity> DDM_Compexity { get; private set; }
	
	/// <summary>
	/// Menu over four enumCharacterSheetTab members: essentials, utilities, weapons and debug.
	/// </summary>
	public static DropDownMenuAlt<enumCharacterSheetTab> DDM_CharSheetTab { get; private set; }
	
	/// <summary>
	/// Two-entry enumSkillUsage menu that chooses whether a character item is used on the server or
	/// only on the client.
	/// </summary>
	public static DropDownMenuAlt<enumSkillUsage> DDM_CharItemUsage { get; private set; }
	
	/// <summary>
	/// Two-entry ModSource menu that tells where a character item's prefab is loaded from.
	/// </summary>
	public static DropDownMenuAlt<ModSource> DDM_CharItemPrefabSource { get; private set; }
	
	/// <summary>
	/// Radar cross-section menu with twelve RadarCrossSection entries. Each label except None
	/// carries a number.
	/// </summary>
	public static DropDownMenuAlt<RadarCrossSection> DDM_RadarCrossSection { get; private set; }
	
	/// <summary>
	/// DriveType menu whose tooltips describe setting a drive or axis request. It holds fourteen
	/// entries.
	/// </summary>
	public static DropDownMenuAlt<DriveType> DDM_DriveType { get; private set; }
	
	/// <summary>
	/// Holds the same fourteen DriveType members as DDM_DriveType, in the same order. Its tooltips
	/// describe reading the request instead of setting it.
	/// </summary>
	public static DropDownMenuAlt<DriveType> DDM_DriveTypeGet { get; private set; }
	
	/// <summary>
	/// Key chooser over fifteen enumStimulus members: none, ten letter keys and four arrow
	/// directions.
	/// </summary>
	public static DropDownMenuAlt<enumStimulus> DDM_ComplexControllerKey { get; private set; }

    /// <summary>
    /// Initialises the <see cref="ModdingDropDownsFtd"/> class.
    /// Will localise all the text fields so should only be called after the localisation manager is initialised.
    /// </summary>
    static ModdingDropDownsFtd()
    {
		
        // Static field initialisers run before the static constructor body, so _locFile is already
        // assigned when the first lookup below runs. The menus are built in a different order from
        // the property declarations. None depends on another, only on _locFile, so the blocks can
        // be reordered freely.
        DDM_CharItemPrefabSource = new DropDownMenuAlt<ModSource>(TextAnchor.MiddleCenter);
        // ModSource.ModFolder is labelled as a prefab in an asset bundle the modder links, with
        // the prefab's name given. ModSource.UnityFolder is labelled as a prefab packed into the
        // game's internal Resources folder. On each item, ObjectForAction carries the enum value,
        // and Name and ToolTip carry the text shown for it.
        DDM_CharItemPrefabSource.SetItems(new DropDownMenuAltItem<ModSource>[]
        {
            new DropDownMenuAltItem<ModSource>()
            {
                // Each Get call passes a key in the localisation file and an English text. Keys
                // must match the file exactly. Each entry uses a label key and the same key with a
                // _Tip suffix, here DropDown_PrefabInPrefabsFolder and
                // DropDown_PrefabInPrefabsFolder_Tip.
                Name = _locFile.Get("DropDown_PrefabInPrefabsFolder", "Prefab in a linked asset bundle"),
                ToolTip = _locFile.Get("DropDown_PrefabInPrefabsFolder_Tip", "The prefab is located in an asset bundle that you have supplied the reference to, and you've provided the correct name of the prefab in that asset bundle."),
                ObjectForAction = ModSource.ModFolder
            },
            new DropDownMenuAltItem<ModSource>()
            {
                Name = _locFile.Get("DropDown_PrefabInUnityFolder", "Prefab in unity internal Resources folder"),
                ToolTip = _locFile.Get("DropDown_PrefabInUnityFolder_Tip", "The prefab is inside the unity resources and was packaged up with the game. Generally for developer use only."),
                ObjectForAction = ModSource.UnityFolder
            }
        });
        
		// Fourteen entries are passed in this order: Main, Secondary and Tertiary; then the six
		// axes Forwards, Right, Up, Roll, Pitch and Yaw; then the misc axes A to E. Their tooltips
		// all speak of setting a drive or making a request.
		DDM_DriveType = new DropDownMenuAlt<DriveType>(TextAnchor.MiddleCenter);
		// The six motion entries are signed axes. Each label and tooltip names the positive
		// direction first and marks it (+), with the negative direction marked (-). For example,
		// DriveType.Forwards is labelled Forwards/Back, where positive means forwards and negative
		// means back.
		DDM_DriveType.SetItems(new DropDownMenuAltItem<DriveType>[]
		{
			new DropDownMenuAltItem<DriveType>()
			{
				// Label keys such as DropDown_Forwards/Back contain slashes and must appear in the
				// localisation file with them. The same label keys are reused by DDM_DriveTypeGet
				// below, so renaming one changes both menus. Tooltip keys here end in _Tip, and in
				// the other menu in _Tip2, which keeps the set and get wording apart.
				Name = _locFile.Get("DropDown_Main", "Main"),
				ToolTip = _locFile.Get("DropDown_Main_Tip", "Set the main drive"),
				ObjectForAction = DriveType.Main
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_Secondary", "Secondary"),
				ToolTip = _locFile.Get("DropDown_Secondary_Tip", "Set the secondary drive"),
				ObjectForAction = DriveType.Secondary
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_Tertiary", "Tertiary"),
				ToolTip = _locFile.Get("DropDown_Tertiary_Tip", "Set the tertiary drive"),
				ObjectForAction = DriveType.Tertiary
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_Forwards/Back", "Forwards/Back"),
				ToolTip = _locFile.Get("DropDown_Forwards/Back_Tip", "Set the forward(+)/back(-) request"),
				ObjectForAction = DriveType.Forwards
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_StrafeRight/Left", "Strafe Right/Left"),
				ToolTip = _locFile.Get("DropDown_StrafeRight/Left_Tip", "Set the strafe right(+)/left(-) request"),
				ObjectForAction = DriveType.Right
			},		
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_HoverUp/Down", "Hover Up/Down"),
				ToolTip = _locFile.Get("DropDown_HoverUp/Down_Tip", "Make a request to the hover up(+) / hover down (-) axis"),
				ObjectForAction = DriveType.Up
			},		
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_RollRight/Left", "Roll Right/Left"),
				ToolTip = _locFile.Get("DropDown_RollRight/Left_Tip", "Make a request to the roll right(+)/left(-) axis"),
				ObjectForAction = DriveType.Roll
			},		
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_PitchUp/Down", "Pitch Up/Down"),
				ToolTip = _locFile.Get("DropDown_PitchUp/Down_Tip", "Make a request to the pitch up(+)/down(-) axis"),
				ObjectForAction = DriveType.Pitch
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_YawRight/Left", "Yaw Right/Left"),
				ToolTip = _locFile.Get("DropDown_YawRight/Left_Tip", "Make a request to the yaw right(+)/left(-) axis"),
				ObjectForAction = DriveType.Yaw
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_A", "A"),
				ToolTip = _locFile.Get("DropDown_A_Tip", "Make a request to the misc A axis"),
				ObjectForAction = DriveType.A
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_B", "B"),
				ToolTip = _locFile.Get("DropDown_B_Tip", "Make a request to the misc B axis"),
				ObjectForAction = DriveType.B
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_C", "C"),
				ToolTip = _locFile.Get("DropDown_C_Tip", "Make a request to the misc C axis"),
				ObjectForAction = DriveType.C
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_D", "D"),
				ToolTip = _locFile.Get("DropDown_D_Tip", "Make a request to the misc D axis"),
				ObjectForAction = DriveType.D
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_E", "E"),
				ToolTip = _locFile.Get("DropDown_E_Tip", "Make a request to the misc E axis"),
				ObjectForAction = DriveType.E
			}
		});
		
		// Built as a separate array with the same fourteen DriveType members in the same order as
		// DDM_DriveType. The two arrays share no code, so adding or reordering an entry in one
		// does not change the other.
		DDM_DriveTypeGet = new DropDownMenuAlt<DriveType>(TextAnchor.MiddleCenter);
		// Take DriveType.Up as an example. It uses the label key DropDown_HoverUp/Down in both
		// menus, and only its tooltip key differs: DropDown_HoverUp/Down_Tip2 here and
		// DropDown_HoverUp/Down_Tip above.
		DDM_DriveTypeGet.SetItems(new DropDownMenuAltItem<DriveType>[]
		{
			new DropDownMenuAltItem<DriveType>()
			{
				// These Name lookups repeat the calls made for DDM_DriveType. Each label is
				// fetched a second time and stored on separate item objects, so the two menus
				// never share an item.
				Name = _locFile.Get("DropDown_Main", "Main"),
				ToolTip = _locFile.Get("DropDown_Main_Tip2", "Get the main drive"),
				ObjectForAction = DriveType.Main
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_Secondary", "Secondary"),
				ToolTip = _locFile.Get("DropDown_Secondary_Tip2", "Get the secondary drive"),
				ObjectForAction = DriveType.Secondary
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_Tertiary", "Tertiary"),
				ToolTip = _locFile.Get("DropDown_Tertiary_Tip2", "Get the tertiary drive"),
				ObjectForAction = DriveType.Tertiary
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_Forwards/Back", "Forwards/Back"),
				ToolTip = _locFile.Get("DropDown_Forwards/Back_Tip2", "Get the forward(+)/back(-) request"),
				ObjectForAction = DriveType.Forwards
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_StrafeRight/Left", "Strafe Right/Left"),
				ToolTip = _locFile.Get("DropDown_StrafeRight/Left_Tip2", "Get the strafe right(+)/left(-) request"),
				ObjectForAction = DriveType.Right
			},		
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_HoverUp/Down", "Hover Up/Down"),
				ToolTip = _locFile.Get("DropDown_HoverUp/Down_Tip2", "Get the request to the hover up(+) / hover down (-) axis"),
				ObjectForAction = DriveType.Up
			},		
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_RollRight/Left", "Roll Right/Left"),
				ToolTip = _locFile.Get("DropDown_RollRight/Left_Tip2", "Get the request to the roll right(+)/left(-) axis"),
				ObjectForAction = DriveType.Roll
			},		
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_PitchUp/Down", "Pitch Up/Down"),
				ToolTip = _locFile.Get("DropDown_PitchUp/Down_Tip2", "Get the request to the pitch up(+)/down(-) axis"),
				ObjectForAction = DriveType.Pitch
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_YawRight/Left", "Yaw Right/Left"),
				ToolTip = _locFile.Get("DropDown_YawRight/Left_Tip2", "Get the request to the yaw right(+)/left(-) axis"),
				ObjectForAction = DriveType.Yaw
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_A", "A"),
				ToolTip = _locFile.Get("DropDown_A_Tip2", "Get the request to the misc A axis"),
				ObjectForAction = DriveType.A
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_B", "B"),
				ToolTip = _locFile.Get("DropDown_B_Tip2", "Get the request to the misc B axis"),
				ObjectForAction = DriveType.B
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_C", "C"),
				ToolTip = _locFile.Get("DropDown_C_Tip2", "Get the request to the misc C axis"),
				ObjectForAction = DriveType.C
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_D", "D"),
				ToolTip = _locFile.Get("DropDown_D_Tip2", "Get the request to the misc D axis"),
				ObjectForAction = DriveType.D
			},
			new DropDownMenuAltItem<DriveType>()
			{
				Name = _locFile.Get("DropDown_E", "E"),
				ToolTip = _locFile.Get("DropDown_E_Tip2", "Get the request to the misc E axis"),
				ObjectForAction = DriveType.E
			}
		});
		
		// The first entry is enumStimulus.none, for binding no key. It is followed by the letters
		// T, G, Y, H, U, J, I, K, O and L, then the arrows Up, Down, Left and Right, for fifteen
		// entries in all.
		DDM_ComplexControllerKey = new DropDownMenuAlt<enumStimulus>(TextAnchor.MiddleCenter);
        // The letter keys are not in alphabetical order. Entries are passed to SetItems in exactly
        // this sequence, so reordering the array changes the order the menu receives.
        DDM_ComplexControllerKey.SetItems(new DropDownMenuAltItem<enumStimulus>[]
        {
            new DropDownMenuAltItem<enumStimulus>()
            {
                // The none entry comes first and gives the menu a value that binds no key. Letter
                // entries use keys named after the letter, such as DropDown_T, with tooltips that
                // quote the key. Arrow entries use DropDown_Up, DropDown_Down, DropDown_Left and
                // DropDown_Right.
                Name = _locFile.Get("DropDown_None", "none"),
                ToolTip = _locFile.Get("DropDown_None_Tip", "No key"),
                ObjectForAction = enumStimulus.none
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_T", "T"),
                ToolTip = _locFile.Get("DropDown_T_Tip", "The 'T' key"),
                ObjectForAction = enumStimulus.T
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_G", "G"),
                ToolTip = _locFile.Get("DropDown_G_Tip", "The 'G' key"),
                ObjectForAction = enumStimulus.G
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_Y", "Y"),
                ToolTip = _locFile.Get("DropDown_Y_Tip", "The 'Y' key"),
                ObjectForAction = enumStimulus.Y
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_H", "H"),
                ToolTip = _locFile.Get("DropDown_H_Tip", "The 'H' key"),
                ObjectForAction = enumStimulus.H
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_U", "U"),
                ToolTip = _locFile.Get("DropDown_U_Tip", "The 'U' key"),
                ObjectForAction = enumStimulus.U
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_J", "J"),
                ToolTip = _locFile.Get("DropDown_J_Tip", "The 'J' key"),
                ObjectForAction = enumStimulus.J
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_I", "I"),
                ToolTip = _locFile.Get("DropDown_I_Tip", "The 'I' key"),
                ObjectForAction = enumStimulus.I
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_K", "K"),
                ToolTip = _locFile.Get("DropDown_K_Tip", "The 'K' key"),
                ObjectForAction = enumStimulus.K
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_O", "O"),
                ToolTip = _locFile.Get("DropDown_O_Tip", "The 'O' key"),
                ObjectForAction = enumStimulus.O
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_L", "L"),
                ToolTip = _locFile.Get("DropDown_L_Tip", "The 'L' key"),
                ObjectForAction = enumStimulus.L
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_Up", "up"),
                ToolTip = _locFile.Get("DropDown_Up_Tip", "The 'up' key"),
                ObjectForAction = enumStimulus.Up
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_Down", "down"),
                ToolTip = _locFile.Get("DropDown_Down_Tip", "The 'down' key"),
                ObjectForAction = enumStimulus.Down
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_Left", "left"),
                ToolTip = _locFile.Get("DropDown_Left_Tip", "The 'left' key"),
                ObjectForAction = enumStimulus.Left
            },
            new DropDownMenuAltItem<enumStimulus>()
            {
                Name = _locFile.Get("DropDown_Right", "right"),
                ToolTip = _locFile.Get("DropDown_Right_Tip", "The 'right' key"),
                ObjectForAction = enumStimulus.Right
            }
        });
		
		// Six enumBlockExplosion entries, in rising size: none, tiny, small, medium, large and
		// huge. Apart from none, each tooltip ties the explosion to the block's death.
		DDM_ExplosionSize = new DropDownMenuAlt<enumBlockExplosion>(TextAnchor.MiddleCenter);
        // The none entry uses the same English text, No explosion, for its label and its tooltip.
        // The other five add "on block death" in the tooltip, and the huge entry also names ammo
        // barrels as its use.
        DDM_ExplosionSize.SetItems(new DropDownMenuAltItem<enumBlockExplosion>[]
        {
            new DropDownMenuAltItem<enumBlockExplosion>()
            {
                // Keys follow the pattern DropDown_<Size>Explosion with a _Tip partner. For
                // example, enumBlockExplosion.large reads DropDown_LargeExplosion and
                // DropDown_LargeExplosion_Tip.
                Name = _locFile.Get("DropDown_NoExplosion", "No explosion"),
                ToolTip = _locFile.Get("DropDown_NoExplosion_Tip", "No explosion"),
                ObjectForAction = enumBlockExplosion.none
            },
            new DropDownMenuAltItem<enumBlockExplosion>()
            {
                Name = _locFile.Get("DropDown_TinyExplosion", "Tiny explosion"),
                ToolTip = _locFile.Get("DropDown_TinyExplosion_Tip", "Tiny explosion on block death."),
                ObjectForAction = enumBlockExplosion.tiny
            },
            new DropDownMenuAltItem<enumBlockExplosion>()
            {
                Name = _locFile.Get("DropDown_SmallExplosion", "Small explosion"),
                ToolTip = _locFile.Get("DropDown_SmallExplosion_Tip", "Small explosion on block death."),
                ObjectForAction = enumBlockExplosion.small
            },
            new DropDownMenuAltItem<enumBlockExplosion>()
            {
                Name = _locFile.Get("DropDown_MediumExplosion", "Medium explosion"),
                ToolTip = _locFile.Get("DropDown_MediumExplosion_Tip", "Medium explosion on block death."),
                ObjectForAction = enumBlockExplosion.medium
            },
            new DropDownMenuAltItem<enumBlockExplosion>()
            {
                Name = _locFile.Get("DropDown_LargeExplosion", "Large explosion"),
                ToolTip = _locFile.Get("DropDown_LargeExplosion_Tip", "Large explosion on block death."),
                ObjectForAction = enumBlockExplosion.large
            },
            new DropDownMenuAltItem<enumBlockExplosion>()
            {
                Name = _locFile.Get("DropDown_HugeExplosion", "Huge explosion"),
                ToolTip = _locFile.Get("DropDown_HugeExplosion_Tip", "Huge explosion on block death. Currently used for ammo barrels."),
                ObjectForAction = enumBlockExplosion.huge
            }
        });
        
		// There are twelve RadarCrossSection entries: None, then five material grades, then six
		// shape classes. Except for None, each label is built with Format, so a number is placed
		// into its text.
		DDM_RadarCrossSection = new DropDownMenuAlt<RadarCrossSection>(TextAnchor.MiddleCenter);
        // The label numbers rise with each entry. The material grades SpecialMaterial,
        // LowMaterial, RegularMaterial, HighMaterial and SuperHighMaterial get 0.1, 0.2, 0.3, 0.5
        // and 0.8. The shape classes FlatishObject, SlightlyIrregularObject, IrregularObject,
        // SlightlyCurvedObject, CurvedObject and TerribleObject get 1, 1.5, 3, 5, 10 and 20. These
        // numbers are literals in the Format calls, so changing one a player sees means editing
        // the argument here.
        DDM_RadarCrossSection.SetItems(new DropDownMenuAltItem<RadarCrossSection>[]
        {
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                // Format passes a key, an English text with a {0} placeholder, and the value for
                // that placeholder. For the entry after this one, 0.1f takes the place of {0} in
                // "Radar proof material ({0})". The None entry uses plain Get and shows no number.
                // Every tooltip is fetched with Get, so no tooltip carries a number.
                Name = _locFile.Get("DropDown_NoRadarReturn", "No radar return"),
                ToolTip = _locFile.Get("DropDown_NoRadarReturn_Tip", "This block adds nothing to the detectability by radar of this vehicle"),
                ObjectForAction = RadarCrossSection.None
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_RadarProofMaterial", "Radar proof material ({0})", 0.1f),
                ToolTip = _locFile.Get("DropDown_RadarProofMaterial_Tip", "This block has only a few faces which are all machined to perfect flatness and is made of a material that is designed to have the lowest possible radar return"),
                ObjectForAction = RadarCrossSection.SpecialMaterial
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_ReducedRadarMaterial", "Reduced radar material ({0})", 0.2f),
                ToolTip = _locFile.Get("DropDown_ReducedRadarMaterial_Tip", "This block has only a few faces which are all machined to perfect flatness and is made of a material that is designed to have the a low radar return"),
                ObjectForAction = RadarCrossSection.LowMaterial
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_StandardRadarMaterial", "Standard radar material ({0})", 0.3f),
                ToolTip = _locFile.Get("DropDown_StandardRadarMaterial_Tip", "This block has only a few faces which are all machined to a good flatness and is made of a material that has a regular radar return"),
                ObjectForAction = RadarCrossSection.RegularMaterial
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_HighRadarMaterial", "High radar material ({0})", 0.5f),
                ToolTip = _locFile.Get("DropDown_HighRadarMaterial_Tip", "This block has only a few faces which are all machined to a poor flatness and is made of a material that has a high radar return due to large numbers of rivets, plates, groves or bevels."),
                ObjectForAction = RadarCrossSection.HighMaterial
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_SuperhighRadarMaterial", "Superhigh radar material ({0})", 0.8f),
                ToolTip = _locFile.Get("DropDown_SuperhighRadarMaterial_Tip", "This block has only a few faces which are all machined to a terrible flatness and is made of a material that has a huge radar return due to large numbers of rivets, plates, groves or bevels."),
                ObjectForAction = RadarCrossSection.SuperHighMaterial
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_FlatishObject", "Flatish object (cubiod?) ({0})", 1f),
                ToolTip = _locFile.Get("DropDown_FlatishObject_Tip", "This component is roughly cuboid or some other simple geometrical shape. It's radar return is lower than most complex objects."),
                ObjectForAction =RadarCrossSection.FlatishObject
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_SlightlyIrregularObject", "Slightly irregular object (still a bit cuboid!) ({0})", 1.5f),
                ToolTip = _locFile.Get("DropDown_SlightlyIrregularObject_Tip", "This component is roughly cuboid or some other simple geometrical shape- but it has some complicated bevels and extra parts. It's radar return is lower than most complex objects but worse an a lot of simple objects."),
                ObjectForAction =RadarCrossSection.SlightlyIrregularObject
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_IrregularObject", "Irregular object ({0})", 3f),
                ToolTip = _locFile.Get("DropDown_IrregularObject_Tip", "This component is irregular but still made of flatish faces. It's radar return is lower than more complex objects."),
                ObjectForAction = RadarCrossSection.IrregularObject
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_SlightlyCurvedObject", "Slightly curved object ({0})", 5f),
                ToolTip = _locFile.Get("DropDown_SlightlyCurvedObject_Tip", "This component is slightly curved. It definitely returns strong radar signals in a large number of directions but it's curved surface area is relatively low."),
                ObjectForAction = RadarCrossSection.SlightlyCurvedObject
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_CurvedObject", "Curved object ({0})", 10f),
                ToolTip = _locFile.Get("DropDown_CurvedObject_Tip", "This component is curved. It definitely returns strong radar signals in a large number of directions."),
                ObjectForAction = RadarCrossSection.CurvedObject
            },
            new DropDownMenuAltItem<RadarCrossSection>()
            {
                Name = _locFile.Format("DropDown_TerribleObject", "Terrible object ({0})", 20f),
                ToolTip = _locFile.Get("DropDown_TerribleObject_Tip", "This component is full of curves, bevels, corner cubes and other highly radar reflective surfaces."),
                ObjectForAction = RadarCrossSection.TerribleObject
            }
        });
        
		// There are four Complexity entries, dayOne, simple, complex and endGame, in the rising
		// order the labels describe. The endGame tooltip also groups unneeded items under it.
		DDM_Compexity  = new DropDownMenuAlt<Complexity>(TextAnchor.MiddleCenter);
        // Each label key ends in Complexity, for example DropDown_SimpleComplexity, and its
        // tooltip is read from the same key plus _Tip.
        DDM_Compexity.SetItems(new DropDownMenuAltItem<Complexity>[]
        {
            new DropDownMenuAltItem<Complexity>()
            {
                Name = _locFile.Get("DropDown_DayOneComplexity", "Day One Complexity"),
                ToolTip = _locFile.Get("DropDown_DayOneComplexity_Tip", "Day one equipment"),
                ObjectForAction = Complexity.dayOne
            },
            new DropDownMenuAltItem<Complexity>()
            {
                Name = _locFile.Get("DropDown_SimpleComplexity", "Simple Complexity"),
                ToolTip = _locFile.Get("DropDown_SimpleComplexity_Tip", "Simple stuff"),
                ObjectForAction = Complexity.simple
            },
            new DropDownMenuAltItem<Complexity>()
            {
                Name = _locFile.Get("DropDown_ComplexComplexity", "Complex Complexity"),
                ToolTip = _locFile.Get("DropDown_ComplexComplexity_Tip", "Complex stuff"),
                ObjectForAction = Complexity.complex
            },
			new DropDownMenuAltItem<Complexity>()
            {
                Name = _locFile.Get("DropDown_EndGameComplexity", "End Game Complexity"),
                ToolTip = _locFile.Get("DropDown_EndGameComplexity_Tip", "End game stuff- or unneccessary stuff."),
                ObjectForAction = Complexity.endGame
            }
        });
		
		// enumSkillUsage.server is for an item used on the server and not just the client.
		// enumSkillUsage.client is for an item used only on the client, and its tooltip gives
		// binoculars as the example.
		DDM_CharItemUsage = new DropDownMenuAlt<enumSkillUsage>(TextAnchor.MiddleCenter);
        // Only two entries are given, so this menu offers no value between server and client use.
        DDM_CharItemUsage.SetItems(new DropDownMenuAltItem<enumSkillUsage>[]
        {
            new DropDownMenuAltItem<enumSkillUsage>()
            {
                Name = _locFile.Get("DropDown_Server", "Server"),
                ToolTip = _locFile.Get("DropDown_Server_Tip", "Item is used on the server, not just the client."),
                ObjectForAction = enumSkillUsage.server
            },
            new DropDownMenuAltItem<enumSkillUsage>()
            {
                Name = _locFile.Get("DropDown_Client", "Client only"),
                ToolTip = _locFile.Get("DropDown_Client_Tip", "Item is just used on the client (such as binoculars)."),
                ObjectForAction = enumSkillUsage.client
            }
        });
		
		// There are four enumCharacterSheetTab entries, essentials, utilities, weapons and debug,
		// each labelled with one word.
		DDM_CharSheetTab = new DropDownMenuAlt<enumCharacterSheetTab>(TextAnchor.MiddleCenter);
        DDM_CharSheetTab.SetItems(new DropDownMenuAltItem<enumCharacterSheetTab>[]
        {
            new DropDownMenuAltItem<enumCharacterSheetTab>()
            {
                // For essentials and weapons, the tooltip is fetched with the same key and English
                // text as the label, so those tooltips show the label again. The weapons entry
                // reads its text from the key DropDown_Items. Utility and Debug use _Tip keys
                // whose English text also equals the label.
                Name = _locFile.Get("DropDown_Essentials", "Essential"),
                ToolTip = _locFile.Get("DropDown_Essentials", "Essential"),
                ObjectForAction = enumCharacterSheetTab.essentials
            },
            new DropDownMenuAltItem<enumCharacterSheetTab>()
            {
                Name = _locFile.Get("DropDown_Utility", "Utility"),
                ToolTip = _locFile.Get("DropDown_Utility_Tip", "Utility"),
                ObjectForAction = enumCharacterSheetTab.utilities
            },
            new DropDownMenuAltItem<enumCharacterSheetTab>()
            {
                Name = _locFile.Get("DropDown_Items", "Weapon"),
                ToolTip = _locFile.Get("DropDown_Items", "Weapon"),
                ObjectForAction = enumCharacterSheetTab.weapons
            },
            new DropDownMenuAltItem<enumCharacterSheetTab>()
            {
                Name = _locFile.Get("DropDown_Debug", "Debug"),
                ToolTip = _locFile.Get("DropDown_Debug_Tip", "Debug"),
                ObjectForAction = enumCharacterSheetTab.debug
            }
        });
		
		// There are four enumItemType entries, block, constructable, subconstructable and
		// subconstructableActiveBlock, labelled Block, Construct, Subconstruct and Subconstruct
		// Main Block.
		DDM_ItemType = new DropDownMenuAlt<enumItemType>(TextAnchor.MiddleCenter);
        DDM_ItemType.SetItems(new DropDownMenuAltItem<enumItemType>[]
        {
            new DropDownMenuAltItem<enumItemType>()
            {
                // The tooltips separate the whole turret or spinner (subconstructable) from its
                // main piece (subconstructableActiveBlock). The last entry's tooltip stresses that
                // this main piece must be given the value correctly.
                Name = _locFile.Get("DropDown_Block", "Block"),
                ToolTip = _locFile.Get("DropDown_Block_Tip", "A component for placing on constructs or subconstructs"),
                ObjectForAction = enumItemType.block
            },
            new DropDownMenuAltItem<enumItemType>()
            {
				Name = _locFile.Get("DropDown_Construct", "Construct"),
                ToolTip = _locFile.Get("DropDown_Construct_Tip", "A main construct such as vehicle, structure, fortress"),
                ObjectForAction = enumItemType.constructable
            },
            new DropDownMenuAltItem<enumItemType>()
            {
                Name = _locFile.Get("DropDown_Subconstruct", "Subconstruct"),
                ToolTip = _locFile.Get("DropDown_Subconstruct_Tip", "A sub construct such as turret or spinner"),
                ObjectForAction = enumItemType.subconstructable
            },
            new DropDownMenuAltItem<enumItemType>()
            {
                Name = _locFile.Get("DropDown_SubconstructMainBlock", "Subconstruct Main Block"),
                ToolTip = _locFile.Get("DropDown_SubconstructMainBlock_Tip", "A turret or spinner's main block (the turret piece or spinner piece). Do not forget to correctly apply this- it's vital."),
                ObjectForAction = enumItemType.subconstructableActiveBlock
            }
        });
		
		// YesNo.yes means a block can be placed on all turrets and spinners, and YesNo.no means on
		// none. YesNo.depends allows placement only where the main construct type allows it, which
		// leaves the choice to the main construct's rules.
		DDM_YesNoDepends = new DropDownMenuAlt<YesNo>(TextAnchor.MiddleCenter);
        DDM_YesNoDepends.SetItems(new DropDownMenuAltItem<YesNo>[]
        {
            new DropDownMenuAltItem<YesNo>()
            {
                // Keys start with DropDown_PlaceableOn. The third pair is spelled with a capital
                // C, as in DropDown_PlaceableOnAllSubConstructsIfCorrectType, and the localisation
                // file must use the same spelling.
                Name = _locFile.Get("DropDown_PlaceableOnAllSubconstructs", "Placeable on all subconstructs"),
                ToolTip = _locFile.Get("DropDown_PlaceableOnAllSubconstructs_Tip", "Placeable on all turrets and spinners"),
                ObjectForAction = YesNo.yes
            },
            new DropDownMenuAltItem<YesNo>()
            {
                Name = _locFile.Get("DropDown_PlaceableOnNoSubconstructs", "Placeable on NO subconstructs"),
                ToolTip = _locFile.Get("DropDown_PlaceableOnNoSubconstructs_Tip", "Not Placeable on any turrets and spinners"),
                ObjectForAction = YesNo.no
            },
            new DropDownMenuAltItem<YesNo>()
            {
                Name = _locFile.Get("DropDown_PlaceableOnAllSubConstructsIfCorrectType", "Placeable on all subconstructs if correct mainconstruct type"),
                ToolTip = _locFile.Get("DropDown_PlaceableOnAllSubConstructsIfCorrectType_Tip", "Placeable on all turrets and spinners if allowed on the mainconstruct type."),
                ObjectForAction = YesNo.depends
            }
        });
    }
}
