/*
 * Builds a fixed table of localised tooltips, one per tooltip enum value, and hands them out by
 * that value. A static constructor opens the localisation file. The private instance constructor
 * runs once, through the lazily created Instance property, and fills a static 100-slot array,
 * using each enum value cast to int as the index. Each entry pairs a localisation key with English
 * text and the same second constructor argument of 200. GetTip is an instance method and the
 * constructor is private, so every lookup goes through Instance, and the table is filled before
 * any read.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class ToolTipDictionary
{
    /// <summary>
    /// Public and static, and assigned by the static constructor; the instance constructor reads
    /// every tip text through it.
    /// </summary>
    public static ILocFile _locFile;
    static ToolTipDictionary()
    {
        // A static constructor runs before the first instance is created, so _locFile is already
        // set when the instance constructor starts calling Get.
        _locFile = Loc.GetFile("ToolTipDictionary");
    }

    /// <summary>
    /// Slots are addressed by (int)enumToolTip, so every enum value written below must be under 100
    /// or the assignment throws IndexOutOfRangeException. Slots that no line fills stay null. The
    /// array is static but is filled by the instance constructor, so it holds only nulls until
    /// Instance is first read.
    /// </summary>
    static SeltaVel.Ui.Tips.ToolTip[] tips = new SeltaVel.Ui.Tips.ToolTip[100];

    private static ToolTipDictionary _instance = null;
    public static ToolTipDictionary Instance
    {
        // The ?? assignment runs the constructor only while _instance is still null, so the table
        // is built on the first read of Instance and reused afterwards.
        get { return _instance ?? (_instance = new ToolTipDictionary()); }
    }

    /// <summary>
    /// Each line writes one slot. If two enum members shared a numeric value, the later line would
    /// overwrite the earlier slot. The order of these lines has no effect on lookups, because the
    /// slot comes from the enum's numeric value.
    /// </summary>
    private ToolTipDictionary()
    {
        // The key passed to Get is a separate string from the English text, so editing the English
        // here does not change which localisation entry is looked up.
        tips[(int)enumToolTip.OpenBuildGuide] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_OnThisAmazingLearningResource", "Do not miss out on this amazing learning resource!"), 200);
        tips[(int)enumToolTip.ItemEngineBlock] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_AFullyAssembledEngine", "Look under <color=cyan>prefabs</color> for a fully assembled engine!"), 200);
        // Texts may contain \n line breaks and inline color tags; these are passed to the tooltip
        // as part of the string.
        tips[(int)enumToolTip.EnableAllToolTipsAgain] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_EnableAllOf", "Enable all of the disabled Tootips again! \n\n[If you're wondering what a Tooltip is- this is a Tooltip!]"), 200);
        // The entries from here through IntoPlaySwapAllowed give one slot to each reason a force
        // can or cannot be played or pulled. Callers pick the slot that matches the state they
        // found.
        tips[(int)enumToolTip.PullAndPlayDisabledWrongGameMode] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_PullingDisabled", "Pulling forces is disabled in this gamemode. It is only available in campaign and designer"), 200);
        tips[(int)enumToolTip.OutOfPlayDeniedWaitingForPull] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_SuffersHigherDamage", "Waiting for the force to go out of play. It suffers higher damage and the AI and engines are deactivated during this wait"), 200);
        tips[(int)enumToolTip.OutOfPlayDeniedTooSoon] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_IsACoolOffPeriod", "There is a cool off period before pulling a force that was recently played"), 200);
        tips[(int)enumToolTip.OutOfPlayDeniedNotInPlay] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ThisForceIsOutOfPlay", "The force is already out of play!"), 200);
        tips[(int)enumToolTip.PlayOK] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_SpawnThisForce", "Spawn this force into the game world"), 200);
        tips[(int)enumToolTip.IntoPlayDeniedAlreadyInPlay] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ThisForceIsInPlay", "This force is already in play"), 200);
        tips[(int)enumToolTip.IntoPlayDeniedNotEnoughFleetPoints] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_NotEnoughFleetPoints", "Not enough fleet points to play this force"), 200);
        tips[(int)enumToolTip.IntoPlayDeniedNotInBattle] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_BringThisFleet", "During a battle only fleets in that battle can go into play. Bring this fleet into the battle or wait until the battle is over"), 200);
        tips[(int)enumToolTip.IntoPlayDeniedTooSoon] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_IsACoolDownPeriod", "There is a cool down period after bringing a force out of play. You need to wait for it to end"), 200);
        tips[(int)enumToolTip.IntoPlaySwapAllowed] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_OtherForceInPlay", "You can't afford this force and the other force in play, but click here to swap the other one out and replace it with this one."), 200);
        tips[(int)enumToolTip.OutOfPlayRetreat] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_NearestFriendlyBoardSection", "<color=red>Retreat!</color> \nAll your battling fleets will be moved back to the nearest friendly board section "), 200);
        tips[(int)enumToolTip.WarpToChair] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_WarpToChair", "Warp to the chair of this vehicle"), 200);
        tips[(int)enumToolTip.WarpToTeleporter] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_WarpToTeleporter", "Warp to the teleporter of this vehicle"), 200);
        tips[(int)enumToolTip.WarpToConstructable] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_WarpToThisConstructable", "Warp to this constructable"), 200);
        tips[(int)enumToolTip.WarpToForce] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_WarpToOutOfPlayForce", "Warp to this out of play force and travel with it."), 200);
        tips[(int)enumToolTip.PullOK] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_TakeOutOfPlay", "Take this force out of play. If you are in battle this will leave it vulnerable for a period of time."), 200);
        tips[(int)enumToolTip.PullFleet] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_OfPlayAllOf", "Pull out of play all of the forces in this fleet"), 200);
        tips[(int)enumToolTip.PlayFleet] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ForcesInThisFleet", "Put into play all of the forces in this fleet"), 200);
        tips[(int)enumToolTip.PullAndPlayDenied] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ForcesInThisFleet2", "Both the pulling and playing of any forces in this fleet are not available right now"), 200);
        tips[(int)enumToolTip.FocusOnFleet] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_CameraOnThisFleet", "Focus the camera on this fleet"), 200);
        tips[(int)enumToolTip.FocusOnForce] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_CameraOnThisForce", "Focus the camera on this force"), 200);
        tips[(int)enumToolTip.ForceSelect] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_SelectThisForce", "Select this force. Hold SHIFT to multiselect"), 200);
        tips[(int)enumToolTip.ForceAllOutOfPlay] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ForceAllForces", "Force all forces out of play. This allows the game to run up to x10 speed."), 200);
        // The four speed entries are independent slots. Each text names its multiplier (0.1, 1, 4
        // and 10) only in wording, so changing a speed elsewhere does not update these strings.
        tips[(int)enumToolTip.Times01Speed] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_GameSpeed01", "Set the game speed to x0.1."), 200);
        tips[(int)enumToolTip.Times1Speed] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_GameSpeed1", "Set the game speed to normal."), 200);
        tips[(int)enumToolTip.Times4Speed] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_GameSpeed4", "Set the game speed to x4."), 200);
        tips[(int)enumToolTip.Times10Speed] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_GameSpeed10", "Set the game speed to x10."), 200);
        tips[(int)enumToolTip.ScrapForceCompletely] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ScrapThisForceCompletely", "Scrap this force completely. Double click to do this."), 200);
        tips[(int)enumToolTip.MoreForceOptions] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ShowMoreOptions", "Show more options"), 200);
        tips[(int)enumToolTip.LessForceOptions] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ShowFewerOptions", "Show fewer options"), 200);
        tips[(int)enumToolTip.TurnSmelterOn] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ScrapSmeltersOn", "Turn the scrap smelters on."), 200);
        tips[(int)enumToolTip.TurnSmelterOff] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ScrapSmeltersOff", "Turn the scrap smelters off."), 200);
        tips[(int)enumToolTip.NoSmelters] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_NoSmeltersOnThisForce", "You have no smelters on this force."), 200);
        tips[(int)enumToolTip.MinimiseMainMenu] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_WatchBattleFullScreen", "Hide all, watch battle full screen"), 200);
        tips[(int)enumToolTip.BeginRetrofit] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_RetrofittingProcess", "Begin the retrofitting process."), 200);
        tips[(int)enumToolTip.EndRetrofit] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_RetrofittingProcess2", "End the retrofitting process."), 200);
        tips[(int)enumToolTip.RetrofitDisabledOutOfPlay] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_RetrofittingIsOnly", "Retrofitting is only available for in play vehicles"), 200);
        tips[(int)enumToolTip.SteamConnect] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_EnsureSteamApplicationHas", "Steam connection failed. Click here to try again (this may result in a restart of FTD). Ensure Steam application has been launched."), 200);
        // The _inv guide entries are interleaved with unrelated entries such as MergeFleets and
        // LoadAllOutOfPlay. Placement here has no effect, since each slot is fixed by its enum
        // value.
        tips[(int)enumToolTip.EngineBuildGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_BuildingGuide", "Open the building guide for engines and see how they work!"), 200);
        tips[(int)enumToolTip.ElectricEngineGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_BuildingElectricEngines", "Find out more about building electric engines"), 200);
        tips[(int)enumToolTip.BoatGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_MakeASimpleBoat", "Learn about the components needed to make a simple boat"), 200);
        tips[(int)enumToolTip.SailGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_MakeSails", "Learn how to make sails"), 200);
        tips[(int)enumToolTip.PlaneGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_FirstPlane", "Learn how to make your first plane"), 200);
        tips[(int)enumToolTip.ResourcesGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_StoreResources", "Learn how to gather, process and store resources"), 200);
        tips[(int)enumToolTip.AIGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_LearnAboutAI", "Learn about using AI for controlling your vehicles"), 200);
        tips[(int)enumToolTip.CannonGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_MakingPowerfulCannons", "Learn about making powerful cannons"), 200);
        tips[(int)enumToolTip.MissileGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_MakingPowerfulMissiles", "Learn about making powerful missiles"), 200);
        tips[(int)enumToolTip.MergeFleets] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_MergeTheseTwoFleets", "Merge these two fleets together"), 200);
        tips[(int)enumToolTip.JetGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("PowerfulFuelFedJetEngines", "Learn about making powerful fuel fed jet engines"), 200);
        tips[(int)enumToolTip.LoadAllOutOfPlay] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_OfPlayOnLoad", "If you have trouble with loading you can use this option to force all vehicles out of play on load. That will fix a number of potential loading issues as well as making loading faster."), 200);
        tips[(int)enumToolTip.LaserGuide_inv] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_MakingPowerfulLasers", "Learn about making powerful lasers"), 200);
        tips[(int)enumToolTip.InventoryWeapon] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_SelectWeaponSlot", "<color=cyan>CTRL or middle mouse to fire</color>.\nMouse to aim.\n<color=cyan>Mouse wheel to select weapon slot.</color>"), 200);
        tips[(int)enumToolTip.RemoveFromSelection] = new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_RemoveThisFleet", "Remove this fleet from the selection"), 200);
    }

    /// <summary>
    /// Returns the prebuilt tooltip for eTip. It returns null when eTip is the enum's default
    /// value, or when that value's slot was never filled.
    /// </summary>
    public SeltaVel.Ui.Tips.ToolTip GetTip(enumToolTip eTip)
    {
        // default(enumToolTip) is the member whose numeric value is 0, so slot 0 is never returned
        // even if a line above filled it. A value outside 0 to 99 still throws when the array is
        // indexed.
        if (eTip != default(enumToolTip))
            return tips[(int)eTip];
        else
            return null;
    }
}
