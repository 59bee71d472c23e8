/*
 * Builds a FileManager keyed by int that turns Blueprints into BlueprintFileModels, writes them as
 * JSON and reads them back. The four delegates set here name the file for a key, convert a
 * blueprint to a model, save a model to a path and load one from a path.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;
using Newtonsoft.Json;

namespace Ftd.Files.In_Game_Methods
{
    public static class FileManagerMaker
    {
        public static FileManager<int, Blueprint, BlueprintFileModel> CreateBlueprintFileModelSaver(string directory)
        {
            var blueprintManager = new FileManager<int, Blueprint, BlueprintFileModel>(directory);

            // Maps a key to a file name. For example, key 7 gives "Construct_7.construct".
            blueprintManager.EncoderFunction = i => "Construct_" + i + ".construct";

            blueprintManager.ConversionFunction = blueprint =>
            {
                AdvLogger.LogInfo("Saving " + blueprint.blueprintName + "...", LogOptions.ClearOnNewGame);
                // The blueprint's own blueprintName is passed in as the model name, and it is also
                // logged before conversion.
                var model = BlueprintFileModelHelp.GenerateBlueprintFileModel(blueprint, blueprint.blueprintName);
                return model;
            };

            blueprintManager.SaveFunction = (model, path) =>
            {
                AdvLogger.LogInfo("Writing " + model.Name + " to " + path);
                // Serialises on one line with no indentation, using the shared converter set from
                // JsonConverters.
                string converted = JsonConvert.SerializeObject(model, Formatting.None, JsonConverters.Converters);
                System.IO.File.WriteAllText(path, converted);
            };

            blueprintManager.LoadFunction = (path) =>
            {
                BlueprintFile file = new BlueprintFile(new FilesystemFileSource(path), true);
                // Returns null when no file exists at the path. Otherwise a second BlueprintFile
                // is opened on the same path, and its Load result is returned.
                if (file.Exists)
                {
                    return new BlueprintFile(new FilesystemFileSource(path), true).Load(false);
                }

                return null;
            };
            return blueprintManager;
        }
    }
}
