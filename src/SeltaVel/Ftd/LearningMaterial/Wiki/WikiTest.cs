/*
 * Unity test harness that starts the game's core services and then opens the wiki browser. Awake,
 * which Unity runs before Start, sets the culture, resolves the save and streaming paths,
 * initialises the game with its version and build number, and logs system details. Start then
 * builds the wiki and activates its UI.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using System;
    using System.Globalization;
    using Core;
    using Core.ChangeControl;
    using Core.Constants;
    using Core.Logger;
    using Modding;
    using Ui.Displayer;
    using UnityEngine;

    public class WikiTest : MonoBehaviour
    {
        public void Awake()
        {
            // Sets en-US as the default thread culture, so formatted numbers and dates use it.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");

            var found = new AltPathFinder("SaveLocation.txt", Environment.GetFolderPath(Environment.SpecialFolder.Personal)).GetSaveLocation(out var sysMessage);

            var streamingFolder = new AltPathFinder("StreamingFolder.txt", Application.streamingAssetsPath).GetSaveLocation(out sysMessage);

            Get.Initialise("From The Depths", found, streamingFolder);

            Get.Game.SetVersion(FtdVersion.Major, FtdVersion.Minor, FtdVersion.Subordinate, 2, 4, 0);

            // The build number is read from BuildLog.json in the streaming folder, looked up by
            // the version without a build number.
            var buildNumber = new BuildVersion<V>(Get.PermanentPaths.StreamingDir().Append("BuildLog.json").ToString()).GetBuildForVersion(Get.Game.GetAsVObjectWithoutBuildNumber());

            Get.Game.SetBuild(buildNumber);

            AdvLogger.LogInfo($"Loading {Get.Game.GameName} v{Get.Game.VersionStringWithBuild} - {DateTime.Now.ToString()}", LogOptions.FileOnly);
            // Unity reports systemMemorySize in megabytes, so dividing by 1024 with two decimals
            // turns 16384 into 16.00.
            AdvLogger.LogInfo($"{SystemInfo.operatingSystem} with {(SystemInfo.systemMemorySize / 1024.0f).ToString("F2")}Go RAM, {SystemInfo.processorType} with {SystemInfo.processorCount.ToString()} cores at {SystemInfo.processorFrequency.ToString()}Ghz" , LogOptions.FileOnly);

            var p = PluginLoader.Instance;
        }

        public void Start()
        {
            var wawa = new Wiki();

            new WikiUi(wawa).ActivateGui(GuiActivateType.Hide);
        }
    }
}
