/*
 * Boots the game in two stages. InitialiseSplashScreenBasics sets the thread culture, resolves the
 * save and streaming folders, version, build, logging, localisation and image sources, and then
 * connects to Steam. LaunchGame runs that stage, which returns at once if it has already run, and
 * then LG1. LG1 creates the game's singletons, loads the built-in planet on worker tasks, warms
 * the object pools, starts the main menu mode change and fills the music library. The static flags
 * guard one-time work, and TearDown removes the two GameEvents handlers that LG1 registers.
 * Blueprint migration runs on each profile change, and a marker file stops a folder from being
 * migrated twice.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Boot;
using SeltaVel.Boot.Settings;
using SeltaVel.Common.ChunkCreators.Scheduling;
using SeltaVel.Common.Colliders;
using SeltaVel.Common.Forces;
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Cameras;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Logger.Consumers;
using SeltaVel.Core.Logger.Deleting;
using SeltaVel.Core.ObjectPooling.Concurrency.Simple;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.SpaceBox;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Effects;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Effects.Pools.Lasers;
using SeltaVel.Effects.Pools.Splashes;
using SeltaVel.Effects.Pools.Trails;
using SeltaVel.Effects.Regulation;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Environments;
using SeltaVel.Ftd;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Autosave;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay;
using SeltaVel.Ftd.Constructs.Modules.All.Chunks;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Game.FactionBattleStarting;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Game.Progression;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ftd.Modes.Missions.UI.Overlay;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Ftd.Rz.Transfer;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Ftd.Terrain;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Game;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Managing;
using SeltaVel.Modding.Types;
using SeltaVel.Pathfinding.Grids;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Special.ScrollingMessages;
using Newtonsoft.Json;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using static SeltaVel.Common.Forces.ForcePools;
using Ftd.Multiplayer;

public static class GameStarterCode {
  /// <summary>
  /// Set by ReadLogs so the changelog folder is read at most once until the static reset runs the
  /// constructor again.
  /// </summary>
  private static bool _logsAlreadyRead;
  /// <summary>
  /// Set at the very start of InitialiseSplashScreenBasics, so a later call returns at once, even
  /// if the first call threw partway through.
  /// </summary>
  private static bool SplashScreenLoaded;

  /// <summary>
  /// Both flags are reset here, and TearDown is registered for the static reset so the handlers
  /// added in LG1 are removed along with the rest of the static state.
  /// </summary>
  static GameStarterCode() {
    _logsAlreadyRead = false;
    SplashScreenLoaded = false;
    TestTearDown.RegisterForStaticReset((TeardownPhase) 0, new Action(TearDown));
  }

  /// <summary>
  /// Each handler is unregistered with a new delegate wrapping the same static method that LG1
  /// registered, so the delegates compare equal by method.
  /// </summary>
  private static void TearDown() {
    GameEvents.ProfileChange.UnregWithEvent(new Action(MigratePrefabAndSubobjectFiles));
    GameEvents.GameMenuDesired.UnregWithEvent(new Action(ToggleGameMenu));
  }

  /// <summary>
  /// Called from the background setup task in LG1. It loads every changelog file under the
  /// streaming folder's changelogs/ directory, then calls ChangeLogBuilder.AddLogs.
  /// </summary>
  public static void ReadLogs() {
    if (!_logsAlreadyRead) {
      // The flag is set before any loading, so a reader that throws is not retried on a later
      // call.
      _logsAlreadyRead = true;
      new LogReader(new DirectoryInfo(Constants.Get.PermanentPaths.StreamingDir().Append("changelogs/").ToString())).LoadAllIntoChangeLog();
      ChangeLogBuilder.AddLogs();
    }
  }

  /// <summary>
  /// Every step is inside the outer try, so a failure is logged instead of thrown. LaunchGame then
  /// goes on to LG1 whether this stage finished or not.
  /// </summary>
  public static void InitialiseSplashScreenBasics(string documentsPath, string streamingAssetsPath) {
    try {
      if (SplashScreenLoaded)
        return;
      // Set before any work. If a later step throws, the flag stays true and the remaining steps
      // are not attempted again.
      SplashScreenLoaded = true;
      // Threads that do not set a culture of their own use en-US, so number and date text is
      // formatted the same way on every machine.
      CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
      string unusedInfo;
      // Each AltPathFinder looks for its text file relative to the given base path. The save
      // location and the streaming folder it returns are passed into Constants.Get.Initialise.
      string saveLocationOverride = new Constants.AltPathFinder("SaveLocation.txt", documentsPath).GetSaveLocation(out unusedInfo);
      string str = new Constants.AltPathFinder("StreamingFolder.txt", streamingAssetsPath).GetSaveLocation(out unusedInfo);
      GameBootScriptManager.LookForScriptAndUseArguments();
      Constants.Get.Initialise("From The Depths", saveLocationOverride, str);
      Constants.Get.Game.SetVersion(FtdVersion.Major, FtdVersion.Minor, FtdVersion.Subordinate, 2, 4, 0);
      // The build number is looked up in BuildLog.json using the version set on the line above
      // without its build part. The version must therefore be set before this lookup.
      int versionBuild = new BuildVersion<V>(Constants.Get.PermanentPaths.StreamingDir().Append("BuildLog.json").ToString()).GetBuildForVersion(Constants.Get.Game.GetAsVObjectWithoutBuildNumber());
      Constants.Get.Game.SetBuild(versionBuild);
      // Logging starts after the paths and the version exist, because the log file name is built
      // from CopiedLogsDir and the version object.
      InitialiseLoggingSystem();
      // When localisation is switched off in the boot settings, Loc is told not to configure, so
      // no localisation folder is read.
      if (BootSettings.Localisation)
        Loc.Configure(new DirectoryInfo(Constants.Get.ProfilePaths.StreamingLocalisations().ToString()));
      else
        Loc.DontConfigure();
      // Three image sources are registered: built-in resources, the player's imagery folder, and
      // the streaming imagery folder. The streaming folder is passed an extra false argument.
      AssetFinder<IImageSource, IImage>.AddSource(new ResourcesImagesFtd());
      AssetFinder<IImageSource, IImage>.AddSource(new SourceAdHocImageFolder(Constants.Get.PermanentPaths.PlayerImageryDir().ToString()));
      AssetFinder<IImageSource, IImage>.AddSource(new SourceAdHocImageFolder(Constants.Get.PermanentPaths.StreamingImageryDir().ToString(), false));
      Aux.IsDebugBuild();
      // The Steam connection has its own try so its failure is logged with its own message, and
      // the outer catch still covers everything else.
      try {
        SteamConnectionCode();
      } catch (Exception ex) {
        AdvLogger.LogException("Unhandled exception in the Steam connection code in SteamConnectionCode.", ex, (LogOptions) 29);
      }
    } catch (Exception ex) {
      AdvLogger.LogException("Exception in InitialiseSplashScreenBasics.", ex, (LogOptions) 29);
    }
  }

  /// <summary>
  /// Switches off Unity's own logger output. It is only called after AdvLogger has been registered
  /// with Unity's log system.
  /// </summary>
  private static void TurnOffUnityLogging() {
    Debug.unityLogger.logEnabled = false;
  }

  /// <summary>
  /// Entry point given the root transform. Because the first stage catches its own errors, LG1
  /// always runs, and its exceptions are logged rather than rethrown.
  /// </summary>
  public static void LaunchGame(Transform transform, string documentsPath, string streamingAssetsPath) {
    InitialiseSplashScreenBasics(documentsPath, streamingAssetsPath);
    try {
      LG1(transform);
    } catch (Exception ex) {
      AdvLogger.LogException("Unhandled exception in LaunchGame", ex, (LogOptions) 29);
    }
  }

  /// <summary>
  /// Connects AdvLogger to a text log file, error popups, HUD messages and email. Each target uses
  /// loudMode, which is true in unit tests or debug builds.
  /// </summary>
  private static void InitialiseLoggingSystem() {
    IScrollingMessageDisplay scrollingMessage = ScrollingMessage.Instance;
    bool loudMode = Constants.Get.IsUnitTesting || Aux.IsDebugBuild();
    // The log path is CopiedLogsDir followed by a file name built from the full version object and
    // the current local time.
    AdvLogger.InitTextLog(string.Format("{0}{1}", Constants.Get.PermanentPaths.CopiedLogsDir(), WrittenLogHelper.GetLocFileName(Constants.Get.Game.GetAsVersionObject(), DateTime.Now)), loudMode);
    // Each error report becomes a PopupError holding the title, explanation, stack and exception,
    // and is added to the GuiPopUp queue.
    AdvLogger.InitPopupHandling((Action<string, string, string, Exception>) ((title, exp, stack, e) => GuiPopUp.Instance.Add((IPopup) new PopupError(title, exp, stack, e))), loudMode);
    AdvLogger.InitHud((Action<string>) (s => InfoStore.Add(s)), loudMode);
    AdvLogger.InitEmail(loudMode);
    new LogDeletor(new DirectoryInfo(Constants.Get.PermanentPaths.CopiedLogsDir().ToString())).DeleteLogs(30, 100, 300);
    // Only when in game is Unity's log routed into AdvLogger. Unity's own logging is then turned
    // off.
    if (Constants.Get.IsInGame) {
      AdvLogger.RegisterWithUnityLogSystem();
      TurnOffUnityLogging();
    }
    // Unit tests stop here, so the system information lines are written only in real runs.
    if (Constants.Get.IsUnitTesting)
      return;
    LogSystemInfo();
  }

  /// <summary>
  /// The second startup stage. It creates the game's singletons in a fixed order. Planet loading,
  /// planet use and background setup each run in a TaskThreadPool, and each is completed before the
  /// code that needs its result.
  /// </summary>
  private static void LG1(Transform transform) {
    // BootProfiler sections nest. Add opens a section, Next replaces the current one and StopLast
    // closes it. The "GameStarter.Awake", "Stuff" and "Fragment" sections opened here and further
    // down are closed by the three StopLast calls.
    BootProfiler.Add("GameStarter.Awake", true);
    BootProfiler.Add("Stuff", true);
    LockFeatures();
    IGameTimer gameTimer = GameTimer.Instance;
    GameEvents gameEvents = new GameEvents();
    // Blueprint migration runs again on each profile change, because the old and new folders come
    // from the active profile's paths.
    GameEvents.ProfileChange.RegWithEvent(new Action(MigratePrefabAndSubobjectFiles), false);
    // Escape with no window up (or a forced close of a boot menu window) asks for the in-game menu.
    GameEvents.GameMenuDesired.RegWithEvent(new Action(ToggleGameMenu));
    // Sound sources follow the same three-part order as the image sources: built-in resources, the
    // player's sound folder, then the streaming sound folder.
    AssetFinder<ISoundSource, ISound>.AddSource(new ResourcesSoundsFtd());
    AssetFinder<ISoundSource, ISound>.AddSource(new SourceAdHocSoundFolder(Constants.Get.PermanentPaths.PlayerSoundDir().ToString()));
    AssetFinder<ISoundSource, ISound>.AddSource(new SourceAdHocSoundFolder(Constants.Get.PermanentPaths.StreamingSoundDir().ToString(), false));
    // Outside tests the audio listener is muted to zero volume during boot. Nothing in the code
    // shown raises it again.
    if (!Constants.Get.IsUnitTesting)
      ReduceListenerVolume();
    BootProfiler.Next("Load planet with header");
    // Only the header of the built-in Neter.planet is read here. The full load with
    // ThingsToLoad.All runs in loadPlanetTask.
    Planet planet = GameFolders.GetBuiltInPlanetFolder().GetFile("Neter.planet", false).LoadPlanetWithHeader();
    BootProfiler.Next("Create load planet thread pool");
    Task loadPlanetTask = new Task((Action) (() => planet.Load(ThingsToLoad.All)));
    TaskThreadPool loadPlanetThreadPool = new TaskThreadPool(loadPlanetTask, false);
    BootProfiler.Next("Kick mod adder");
    FtdModAdder.Kick();
    BootProfiler.Next("PluginLoader.Instance");
    PluginLoader pluginLoader = PluginLoader.Instance;
    List<IModule> profilerModules = SeltaVel.Core.CSharp.Mirror.ConstructAllOfInterface<IModule>().ToList<IModule>();
    AdvLogger.LogInfo(string.Format("Created {0} profiler types", profilerModules.Count), (LogOptions) 128);
    BootProfiler.Next("ConfigurationManager.Instance");
    ConfigurationManager configurationManager = ConfigurationManager.Instance;
    BootProfiler.Next("Create use planet threadpool");
    // usePlanetTask first waits for the load task to finish and then puts the planet in use
    // without a map. The map is generated later, by GenerateMap on this thread.
    Task usePlanetTask = new Task((Action) (() => {
      loadPlanetThreadPool.Complete();
      PlanetLoader.UseThisPlanetWithoutMap(planet, true);
    }));
    TaskThreadPool usePlanetThreadPool = new TaskThreadPool(usePlanetTask, !Constants.Get.IsInGame);
    BootProfiler.Next("More stuff");
    if (!Constants.Get.IsUnitTesting)
      AssignTransform(transform);
    BootProfiler.Next("Even more stuff");
    // Most lines down to VehicleAutosave read a singleton's Instance into a local that nothing
    // reads again, so each getter runs at this point in the boot order.
    IEnvironmentManager environmentManager = FtdEnvironmentManager.Instance;
    GameSpeedManager gameSpeedManager = GameSpeedManager.Instance;
    FleetManager fleetManager = FleetManager.Instance;
    ForceManager forceManager = ForceManager.Instance;
    SeltaVel.FromTheDepths.Game.GameProgression gameProgression = SeltaVel.FromTheDepths.Game.GameProgression.Instance;
    OptionsListener optionsListener = OptionsListener.Instance;
    ScreenshotTaker screenshotTaker = ScreenshotTaker.Instance;
    // F10 flips the ComplexBlocks graphics option in the current profile each time it is pressed.
    KeyPressEvents._F10.KeyPressed += (KeyPressEvent.DKeyPressEvent) (() => ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ComplexBlocks = !ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ComplexBlocks);
    ProcessorLoading processorLoading = ProcessorLoading.Instance;
    MultiplayerManager multiplayerManager = MultiplayerManager.Instance;
    // A failure while building OutOfPlayRepairManager is logged, and the rest of LG1 carries on.
    try {
      OutOfPlayRepairManager outOfPlayRepairManager = OutOfPlayRepairManager.Instance;
    } catch (Exception ex) {
      AdvLogger.LogException("Unhandled exception in OutOfPlayRepairManager construction", ex, (LogOptions) 26);
    }
    FactionBattleStarter factionBattleStarter = FactionBattleStarter.Instance;
    SecondThread secondThread = SecondThread.Instance;
    ConstructableCollisionChecking constructableCollisionChecking = ConstructableCollisionChecking.Instance;
    ChunkMeshRedrawScheduler chunkMeshRedrawScheduler = ChunkMeshRedrawScheduler.Instance;
    LowLodChunkMeshRedrawScheduler lowLodChunkMeshRedrawScheduler = LowLodChunkMeshRedrawScheduler.Instance;
    SupplyGroupProcessingFtdSingleton supplyGroupProcessing = SupplyGroupProcessingFtdSingleton.Instance;
    DumpPickupManager dumpPickupManager = DumpPickupManager.Instance;
    HudDamageDisplayer hudDamageDisplayer = HudDamageDisplayer.Instance;
    if (!Constants.Get.IsUnitTesting) {
      ForceBoxViewPlacer forceBoxViewPlacer = ForceBoxViewPlacer.Instance;
    }
    ConfigurableConstantsNow configurableConstantsNow = ConfigurableConstantsNow.Instance;
    CoordFrameController coordFrameController = CoordFrameController.Instance;
    AnnotationManager annotationManager = AnnotationManager.Instance;
    ActivePlayAreaCalculator activePlayAreaCalculator = ActivePlayAreaCalculator.Instance;
    StoryMissionOverlay storyMissionOverlay = StoryMissionOverlay.Instance;
    ExploitDetection exploitDetection = ExploitDetection.Instance;
    FtdAchievementAndStatListener achievementAndStatListener = FtdAchievementAndStatListener.Instance;
    ResourceShortageWarningOverlay resourceShortageWarningOverlay = ResourceShortageWarningOverlay.Instance;
    VehicleAutosave vehicleAutosave = VehicleAutosave.Instance;
    BootProfiler.Next("Complete use planet");
    // Waits for usePlanetTask, and therefore for the full planet load, before the main menu mode
    // change begins.
    usePlanetThreadPool.Complete();
    BootProfiler.Next("Create main menu change sequence");
    MainMenuChangeSequence changeSequence = new MainMenuChangeSequence();
    BootProfiler.Next("Create basic options");
    BasicOptions options = new BasicOptions {
      ImmediateChange = true
    };
    BootProfiler.Next("Initiate change sequence");
    // Because ImmediateChange is set, the main menu change sequence is requested at once with the
    // planet already in use.
    ModeChanger.Instance.InitiateChangeSequence((ModeChangeSequence) changeSequence, (IModeChangingOptions) options);
    BootProfiler.Next("Some extra stuff");
    if (!Constants.Get.IsUnitTesting) {
      SetFrameRate();
      PrepareVectorLines();
    }
    // Reads the changelogs, binds the benchmarker key to its key map entry, and installs the
    // configuration creator and two modifiers. It runs while the pools, space box and map are
    // built, and is joined before the final configuration is recalculated.
    Task backgroundSetupTask = new Task((Action) (() => {
      ReadLogs();
      FtdKeyMap keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
      KeyPressEvents.Benchmarker.fnCondition = new Func<bool>(() => keyMap.IsKey(KeyInputsFtd.BenchmarkerToggle, KeyInputEventType.OnDown));
      // The base configuration is a deep copy of the planet world's settings. The instance
      // specification's settings are added next, then the player's own profile settings.
      ConfigurableConstantsNow.Instance.InitialConfigurationCreator = (Func<GameConstantsConfiguration>) (() => Planet.i.World.GameConfiguration.DeepCopy());
      ConfigurableConstantsNow.Instance.ConfigurationModifiers.Add((Func<GameConstantsConfiguration>) (() => InstanceSpecification.i.GameConfiguration.DeepCopy()));
      ConfigurableConstantsNow.Instance.ConfigurationModifiers.Add((Func<GameConstantsConfiguration>) (() => {
        // Returns null instead of the profile settings in client, server or multiplayer games, and
        // in campaigns below VeryGood2 difficulty. For example, a campaign at VeryGood2 uses the
        // profile settings, while a multiplayer game never does.
        if (Net.IsClient || Net.IsServer || InstanceSpecification.i.Header.IsAnyMultiplayer 
        || InstanceSpecification.i.Header.IsAnyCampaign && InstanceSpecification.i.Header.CampaignHeader.Difficulty != DifficultySettings.VeryGood2)
          return (GameConstantsConfiguration) null;
        return ProfileManager.Instance.GetModule<MGameConfig>().Options;
      }));
    }));
    TerrainJobHandler terrainJobHandler = TerrainJobHandler.Instance;
    TaskThreadPool backgroundSetupThreadPool = new TaskThreadPool(backgroundSetupTask, false);
    CustomExplosion.CreateExplosionsPool();
    // The pathfinding grid and the sea surface checker both get an AltFinderFtd for terrain
    // height.
    PathfindingGridManager.Instance.AltitudeFinder = (IAltitudeFinder) new AltFinderFtd();
    PointSeaSurfaceAdjustingData.Checker.AltitudeFinder = (IAltitudeFinder) new AltFinderFtd();
    GameEvents.UserInputInterface = (IUserInput) new UserInterfaceInterface();
    BootProfiler.Next("Create worldmap instance");
    WorldMap worldMap = WorldMap.Instance;
    BootProfiler.Next("More extra stuff");
    BattleOrchestrator battleOrchestrator = BattleOrchestrator.Instance;
    CommonUiThings commonUiThings = new CommonUiThings();
    DumpVisualisation dumpVisualisation = DumpVisualisation.Instance;
    BootProfiler.Next("Kick pools");
    // One ComForce is taken from its pool and released straight back, so the pool has made an item
    // before play starts.
    ComForce recyclable = ComForcePool.Acquire();
    ((Recyclable) recyclable).TryRelease();
    BootProfiler.Add("Fragment", true);
    // The fragment pool is created in every run. The pools below it are only created outside unit
    // tests.
    SimplePooler.GetPool<FragmentPool>();
    if (!Constants.Get.IsUnitTesting) {
      BootProfiler.Next("Trail");
      Pooler.GetPool<TrailPool>();
      BootProfiler.Next("Sound");
      Pooler.GetPool<AdvSoundManager>();
      BootProfiler.Next("Aps");
      Pooler.GetPool<AdvProjectilePool>();
      BootProfiler.Next("Cram");
      Pooler.GetPool<CramProjectilePool>();
      BootProfiler.Next("Damage");
      Pooler.GetPool<DamagePool>();
      BootProfiler.Next("Debris");
      Pooler.GetPool<DebrisPool>();
      BootProfiler.Next("Dynamic collider");
      Pooler.GetPool<DynamicColliderPool>();
      BootProfiler.Next("Laser");
      Pooler.GetPool<LaserPulsePool>();
      BootProfiler.Next("Projectile");
      Pooler.GetPool<ProjectilePool>();
      BootProfiler.Next("Single block damage");
      Pooler.GetPool<SingleBlockDamagePool>();
      BootProfiler.Next("Splash");
      Pooler.GetPool<SplashPool>();
    }
    BootProfiler.StopLast();
    BootProfiler.Next("Final stuff");
    ILocFile locFile = MultiplayerComsUi._locFile;
    // Mesh makers look up materials through GetMeshMakerMaterial, which gives null for unknown
    // ids.
    MeshMakerMaterial.FnGetMaterial = new Func<ComponentId, Material>(GetMeshMakerMaterial);
    BootProfiler.Next("Create space box");
    if (!Constants.Get.IsUnitTesting)
      new SpaceBox().Run();
    BootProfiler.Next("Generate map");
    // The map is generated on this thread after the use-planet task has been completed.
    PlanetLoader.GenerateMap(planet, true);
    // If the loaded planet's identifier differs from this fixed value, only a warning is logged
    // and the boot continues.
    if (Planet.i.File.Header.PlanetIdentifier != "44334e6e-c3ea-4e4f-9f2a-bb3d4f6e0e9d")
      AdvLogger.LogWarning("Wrong planet ID!!", (LogOptions) 26);
    BootProfiler.Next("Complete some more stuff");
    // Joins backgroundSetupTask before the origin-moved event and the UI definitions are built.
    backgroundSetupThreadPool.Complete();
    // Recalculated once backgroundSetupTask has added the creator and modifiers.
    ConfigurableConstantsNow.Instance.RecalculateTheFinalSetOfAttributes();
    BootProfiler.Next("origin moved");
    new GameEvents().__OriginMoved();
    BootProfiler.Next("load UiDefs");
    SeltaVel.Ftd.FtdUiDefs.BuildAll();
    BootProfiler.Next("main thread callbacks");
    GameEvents.Callbacks.RunMainThreadCallbacks();
    BootProfiler.StopLast();
    BootProfiler.StopLast();
    // Written after both outer profiler sections are closed, so the listing covers the whole LG1
    // run.
    AdvLogger.LogInfo(" -------------------------------------- startup profiling results -------------------------------------- \n" + BootProfiler.ListAll());
    if (!Constants.Get.IsUnitTesting) {
      DeleteModMessageWhenComplete();
      CacheAudioFiles();
    }
    // Every sound from every registered sound source is added to the music library under its
    // source key. For example, a key holding three sounds gives three FtdSong entries under that
    // key.
    Dictionary<string, List<ISound>> everySource = AssetFinder<ISoundSource, ISound>.GetAllFromEverySource();
    foreach (KeyValuePair<string, List<ISound>> keyValuePair in everySource) {
      foreach (ISound image in keyValuePair.Value) {
        FtdSong song = new FtdSong(image);
        AdvMusicPlayer.MusicManager.AddToLibrary(keyValuePair.Key, song);
      }
    }
    SteamWrapper.Instance.ActionToTake.Do();
    // TestAnalytics is scheduled with a delay of 20 rather than run at once. DeleteLocalLowFiles
    // is then started as a coroutine.
    CoroutineLaunch.Invoke(new Action(TestAnalytics), 20f);
    CoroutineLaunch.StartThisCoroutine(DeleteLocalLowFiles());
  }

  /// <summary>
  /// Returns the material for the id from the configured materials, or null when the id is not
  /// found.
  /// </summary>
  private static Material GetMeshMakerMaterial(ComponentId materialId) {
    MaterialDefinition materialDefinition;
    if (Configured.i.Materials.Find(materialId, out materialDefinition))
      return materialDefinition.Material;
    return (Material) null;
  }

  /// <summary>
  /// Waits three frames, then deletes each file in persistentDataPath whose full path contains
  /// "log_download_exception". It yields a frame after every 11 deletions. For example, 25 matching
  /// files pause after the 11th and the 22nd, and the last 3 are deleted without a pause.
  /// </summary>
  private static IEnumerator DeleteLocalLowFiles() {
    yield return null;
    yield return null;
    yield return null;
    string path = Application.persistentDataPath;
    string[] allFiles = Directory.GetFiles(path);
    int deleted = 0;
    foreach (string file in allFiles) {
      // The match is on the full path from Directory.GetFiles. The existence check skips files
      // that disappeared after the listing was taken.
      if (file.Contains("log_download_exception") && File.Exists(file)) {
        File.Delete(file);
        ++deleted;
        if (deleted > 10) {
          deleted = 0;
          yield return null;
        }
      }
    }
  }

  /// <summary>
  /// Sends the beta branch with the version string. Music is logged as the sound volume multiplied
  /// by the music volume. For example, sound 0.8 and music 0.5 give Rounding.R1 of 0.4.
  /// </summary>
  private static void TestAnalytics() {
    A.LogCustomEventWithData(EventName.VersionUpdate, "name", SteamWrapper.Instance.BetaBranch(), "version", Constants.Get.Game.GetAsVersionObject().ToString());
    MAudio module = ProfileManager.Instance.GetModule<MAudio>();
    A.LogCustomEventWithData(EventName.AudioPercent, "sound", Rounding.R1(module.SoundVolume), "music", Rounding.R1(module.SoundVolume * module.MusicVolume));
  }

  /// <summary>
  /// The branch for feature releases comes from the Steam beta branch. The "separator", "avatars"
  /// and "proxy" labels each get a Lock built from the same version.
  /// </summary>
  private static void LockFeatures() {
    Constants.FeatureRelease.GetBranch = (Func<string>) (() => SteamWrapper.Instance.BetaBranch());
    Constants.FeatureRelease.LabelRelease("separator", new Constants.FeatureRelease.Lock(new Version(10, 10, 10, 10)));
    Constants.FeatureRelease.LabelRelease("avatars", new Constants.FeatureRelease.Lock(new Version(10, 10, 10, 10)));
    Constants.FeatureRelease.LabelRelease("proxy", new Constants.FeatureRelease.Lock(new Version(10, 10, 10, 10)));
  }

  /// <summary>
  /// Leaderboards and current stats are requested only when Steam is initialised. The URL callback
  /// is hooked up either way.
  /// </summary>
  private static void SteamConnectionCode() {
    AdvLogger.LogEvent("Starting connection to steamworks in SteamConnectionCode");
    SteamWrapper instance = SteamWrapper.Instance;
    if (SteamWrapper.Initialized) {
      LeaderboardList.Instance.RequestAllThatWeHaveNotGot();
      StatsLogger.RequestCurrent();
    }
    OpenUrl.CallbackToOpen += new Action<string, bool>(OpenTheUrl);
  }

  /// <summary>
  /// Uses the Steam overlay unless the browser is forced, Steam is not initialised or the overlay
  /// is disabled. Otherwise Application.OpenURL is used.
  /// </summary>
  private static void OpenTheUrl(string url, bool forceBrowser) {
    if (!forceBrowser && SteamWrapper.Initialized && SteamUtils.IsOverlayEnabled())
      SteamFriends.ActivateGameOverlayToWebPage(url);
    else
      Application.OpenURL(url);
  }

  /// <summary>
  /// Runs once, at the end of a non-test boot, so that each tag listed below is cached.
  /// </summary>
  private static void CacheAudioFiles() {
    SoundFinder.CacheTag("#0in");
    SoundFinder.CacheTag("#1in");
    SoundFinder.CacheTag("#2in");
    SoundFinder.CacheTag("#3in");
    SoundFinder.CacheTag("#4in");
    SoundFinder.CacheTag("#5in");
    SoundFinder.CacheTag("#in");
    SoundFinder.CacheTag("#7in");
    SoundFinder.CacheTag("#8in");
    SoundFinder.CacheTag("#9in");
    SoundFinder.CacheTag("#10in");
    SoundFinder.CacheTag("#11in");
    SoundFinder.CacheTag("#12in");
    SoundFinder.CacheTag("#13in");
    SoundFinder.CacheTag("#14in");
    SoundFinder.CacheTag("#15in");
    SoundFinder.CacheTag("#16in");
    SoundFinder.CacheTag("#17in");
    SoundFinder.CacheTag("#18in");
    SoundFinder.CacheTag("#19in");
    SoundFinder.CacheTag("#20in");
  }

  private static void ReduceListenerVolume() {
    AudioListener.volume = 0.0f;
  }

  /// <summary>
  /// Stores the root transform, moves it to the world origin, and finds its "TERRAIN" child. It
  /// also adds the AdvMusicPlayer component to the root's game object.
  /// </summary>
  private static void AssignTransform(Transform transform) {
    GAMESTATE.T_GAMESTATE = transform;
    GAMESTATE.T_GAMESTATE.position = Vector3.zero;
    GAMESTATE.T_TERRAIN = transform.Find("TERRAIN");
    ((Component) transform).gameObject.AddComponent<AdvMusicPlayer>();
  }

  private static void SetFrameRate() {
    Application.targetFrameRate = 80;
  }

  /// <summary>
  /// VectorLines are prepared with Camera.main, which is the camera tagged MainCamera in the loaded
  /// scene.
  /// </summary>
  private static void PrepareVectorLines() {
    VectorLines.Prepare((ICamTrans) new CamTrans(Camera.main));
  }

  /// <summary>
  /// Removes the "ModMessage" object if it is in the scene. If it is absent, nothing happens.
  /// </summary>
  private static void DeleteModMessageWhenComplete() {
    GameObject gameObject = GameObject.Find("ModMessage");
    if (gameObject != null)
      UnityEngine.Object.Destroy(gameObject);
  }

  /// <summary>
  /// Writes the game name, the version with build and the current time, then the hardware. Memory
  /// is systemMemorySize divided by 1024, so 16384 prints as 16.00.
  /// </summary>
  private static void LogSystemInfo() {
    AdvLogger.Log((LogPriority) 0, "Loading " + Constants.Get.Game.GameName + " v" + Constants.Get.Game.VersionStringWithBuild + " - " + DateTime.Now);
    AdvLogger.Log((LogPriority) 0, SystemInfo.operatingSystem + " with " + (( float )(SystemInfo.systemMemorySize / 1024.0f)).ToString("F2") + "Go RAM, " + SystemInfo.processorType + " with " + ((SystemInfo.processorCount)).ToString() + " cores at " + ((SystemInfo.processorFrequency)).ToString() + "Ghz");
  }

  /// <summary>
  /// Returns early if the old folder is missing or already holds the marker file. Otherwise it
  /// copies each blueprint into a "Migrated" subfolder of the new folder. A file that fails to load
  /// or save is logged and skipped.
  /// </summary>
  private static void MigrateBlueprints(string oldSourceName, string newSourceName) {
    string markerFileName = "MigratedV1";
    string migratedFolderName = "Migrated";
    FilesystemFolderSource oldPrefabSource = new FilesystemFolderSource(oldSourceName, false);
    if (!oldPrefabSource.Exists || oldPrefabSource.GetFiles(markerFileName).Count<IFileSource>() != 0)
      return;
    FilesystemFolderSource newPrefabSource = new FilesystemFolderSource(newSourceName, false);
    newPrefabSource.EnsureExists();
    BlueprintFolder newBlueprintFolder = new BlueprintFolder(newPrefabSource, false);
    newPrefabSource.CreateFolder(migratedFolderName).EnsureExists();
    BaseFolder<BlueprintFile> folder = newBlueprintFolder.GetFolder(migratedFolderName);
    foreach (BlueprintFile file in new BlueprintFolder(oldPrefabSource, false).GetFiles()) {
      try {
        Blueprint blueprint = file.Load(false);
        // A null name becomes empty before cleaning. An empty result falls back to the blueprint
        // file's own name.
        blueprint.blueprintName = Strings.CleanStringFilename(blueprint.blueprintName ?? "");
        if (blueprint.blueprintName == "")
          blueprint.blueprintName = file.Name;
        // While the name is taken, eight random characters from GetRandomFileName are appended. So
        // "Boat" might become "Boat" followed by eight letters and digits, repeated until the name
        // is free.
        while (folder.GetFile(blueprint.blueprintName, true).FileSource.Exists)
          blueprint.blueprintName += Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
        folder.CreateFile(blueprint.blueprintName).Save(blueprint);
      } catch (JsonReaderException ex) {
        AdvLogger.LogException("JsonReaderException error found in file " + file.TempGetFilePath(), (Exception) ex, (LogOptions) 26);
      } catch (Exception ex) {
        AdvLogger.LogException(ex.GetType().ToString() + " found in file " + file.TempGetFilePath(), ex, (LogOptions) 26);
      }
    }
    // The marker is written after the loop even if some files failed, so those files are not tried
    // again.
    oldPrefabSource.CreateFile(markerFileName, "").EnsureExists();
  }

  /// <summary>
  /// Opens the in-game menu of the mode being played, or closes it when it is open; the main menu has none, and a
  /// tutorial may stop access to it.
  /// </summary>
  private static void ToggleGameMenu() {
    if (GAME_STATE.GetGameType() == enumGameType.mainmenu || !SeltaVel.Ftd.LearningMaterial.LearningHelp.TutorialSettings.AvailabilityOf.This(SeltaVel.Ftd.LearningMaterial.LearningHelp.Operation.GameMenuAccess))
      return;
    new SeltaVel.Ftd.Modes.MainMenu.Ui.GameMenuUi(new SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu()).ActivateGuiToggle();
  }

  /// <summary>
  /// Migrates old prefabs into the prefab folder and old subconstructs into the subobject folder,
  /// using the active profile's paths.
  /// </summary>
  public static void MigratePrefabAndSubobjectFiles() {
    GameStarterCode.MigrateBlueprints(Constants.Get.ProfilePaths.OldPrefabDir().ToString(), Constants.Get.ProfilePaths.PrefabDir().ToString());
    GameStarterCode.MigrateBlueprints(Constants.Get.ProfilePaths.OldSubConstructsDir().ToString(), Constants.Get.ProfilePaths.SubObjectDir().ToString());
  }

  /// <summary>
  /// Installed as GameEvents.UserInputInterface. It reports the VehicleUi input mode, acts on no
  /// object and asks for no path drawing.
  /// </summary>
  public class UserInterfaceInterface : IUserInput {
    public UserInputModes Mode => UserInputModes.VehicleUi;

    public bool IsOperatingOn(object obj) {
      return false;
    }

    public bool DrawPaths => false;
  }

  public class AltFinderFtd : IAltitudeFinder {
    /// <summary>
    /// Only whether frame is null is used. A non-null frame treats the position as a game-world
    /// point in the main frame. A null frame treats it as a universal position widened to a
    /// Vector3d.
    /// </summary>
    public float FindAltitudeOfTerrain(UniversalFrame frame, Vector3 position) {
      if (frame != null)
        return (float) StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(position);
      return ((float) StaticTerrainAltitude.AltitudeForUniversalPosition(new Vector3d(position)));
    }
  }
}
