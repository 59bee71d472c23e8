/*
 * Builds the folder sources and folder wrappers that the game uses for blueprints, planets, mods,
 * custom battle settings and backups. Profile-owned directories are created on demand when their
 * source is requested, while built-in streaming directories are wrapped as they are.
 * VirtualFolderSource merges several sources into one folder, and each one's Name is set before
 * merging. When Net reports client or server, the blueprint folders swap in or add a
 * BlueprintDatabaseFolder: the server reads from the Outgoing transfer manager and a client from
 * Incoming. BlueprintDatabaseFolder adapts an ITransferManager to the IFolderSource interface as a
 * flat, read-only listing.
 */
using System.Collections.Generic;
using System.IO;
using SeltaVel.Core;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Multiplayer.Transfers.Outgoing;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Modding.FilesAndFolders;
using SeltaVel.PlayerProfiles;


namespace Assets.Scripts.Persistence
{
    public static class GameFolders
    {
        /// <summary>
        /// Returns the "Backup" directory under the profile root and creates it first if it is
        /// missing, so callers always receive a directory that exists on disk.
        /// </summary>
        public static DirectoryInfo GetPlayerBackupDirectory()
        {
            DirectoryInfo d = new DirectoryInfo(SeltaVel.Core.Constants.Get.ProfilePaths.ProfileRootDir().Append("Backup").ToString());

            if (!d.Exists)
            {
                d.Create();
            }
            return d;
        }

        /// <summary>
        /// Returns a writable source over the profile's constructs directory, creating the
        /// directory first if needed. Every player-blueprint accessor below goes through here.
        /// </summary>
        public static IFolderSource GetPlayerBlueprintSource()
        {
            string path = SeltaVel.Core.Constants.Get.ProfilePaths.ConstructsDir().ToString();



            if (!Directory.Exists(path))

            {
                Directory.CreateDirectory(path);

            }

            return new FilesystemFolderSource(path, false);
        }

        /// <summary>
        /// The isReadonly flag is passed straight to the source. GetCombinedBlueprintFolder passes
        /// its saving flag here, so the autosave source is read-only while saving.
        /// </summary>
        public static IFolderSource GetPlayerAutosaveSource(bool isReadonly)
        {
            string path = SeltaVel.Core.Constants.Get.ProfilePaths.ConstructAutosavesDir().ToString();

            if (!Directory.Exists(path))

            {
                Directory.CreateDirectory(path);

            }
            return new FilesystemFolderSource(path, isReadonly);
        }

        public static IFolderSource GetPlayerPlanetSource()
        {
            string path = SeltaVel.Core.Constants.Get.ProfilePaths.ProfileRootDir().Append("Worlds/").ToString();

            if (!Directory.Exists(path))

            {
                Directory.CreateDirectory(path);

            }

            return new FilesystemFolderSource(path, false);
        }

        public static IFolderSource GetPlayerModSource()
        {
            // Casts ProfilePaths to ImportantPaths to reach RootModDir, which throws
            // InvalidCastException if ProfilePaths is some other type.
            string path = ((SeltaVel.Core.Constants.ImportantPaths)SeltaVel.Core.Constants.Get.ProfilePaths).RootModDir().ToString();

            if (!Directory.Exists(path))

            {
                Directory.CreateDirectory(path);

            }
            return new FilesystemFolderSource(path, false);
        }

        public static IFolderSource GetCustomBattleSettingsSource()
        {
            // Unlike the other creators, this path comes from PermanentPaths rather than
            // ProfilePaths.
            string path = SeltaVel.Core.Constants.Get.PermanentPaths.CustomBattleDir().ToString();

            if (!Directory.Exists(path))

            {
                Directory.CreateDirectory(path);

            }
            return new FilesystemFolderSource(path, false);
        }

        public static BlueprintFolder GetPlayerBlueprintAutosaveFolder(bool isReadonly)
        {
            return new BlueprintFolder(GetPlayerAutosaveSource(isReadonly), false);
        }



        /// <summary>
        /// Offline, this is the player's constructs folder alone. Online, it depends on the
        /// instance's BlueprintSpawningOptions. FullAlive or FullDamaged gives the player's folder
        /// merged with the transfer database. Any other option gives the transfer database alone.
        /// </summary>
        public static BlueprintFolder GetPlayerBlueprintFolder()
        {
            // Neither client nor server means offline, and InstanceSpecification is only read
            // after this check.
            if (!Net.IsClient && !Net.IsServer)
            {
                return new BlueprintFolder(GetPlayerBlueprintSource(), false);
            }
            else
            {

                // Fetching the player source here also creates the constructs directory, even in
                // the branches that then show only transfers.
                IFolderSource actualPlayer = GetPlayerBlueprintSource();

                if (InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions ==
                    BlueprintSpawningOptions.FullAlive || InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.FullDamaged)
                {
                    // The server lists the blueprints it sends (Outgoing), and a client lists
                    // those it has received (Incoming).
                    if (Net.IsServer)
                    {
                        BlueprintDatabaseFolder virtualSource = new
                            BlueprintDatabaseFolder(BlueprintTransfer.Instance.Outgoing);
                        // Replaces the constructor's default name "Transfer Database" with the
                        // label shown in the merged folder.
                        virtualSource.Name = "Transfers";
                        return new BlueprintFolder(new VirtualFolderSource(actualPlayer,
                            virtualSource), true);
                    }
                    else
                    {
                        BlueprintDatabaseFolder virtualSource = new BlueprintDatabaseFolder(BlueprintTransfer.Instance.Incoming);
                        virtualSource.Name = "Transfers";
                        return new BlueprintFolder(new VirtualFolderSource(actualPlayer, virtualSource), true); ;
                    }
                }
                else

                {
                    // With spawning options other than the two full ones, the player's own
                    // blueprints are left out of the folder and only transferred ones are listed.
                    if (Net.IsServer)
                    {
                        BlueprintDatabaseFolder virtualSource = new BlueprintDatabaseFolder(BlueprintTransfer.Instance.Outgoing);
                        virtualSource.Name = "Transfers";
                        return new BlueprintFolder(new VirtualFolderSource(virtualSource), true);
                    }
                    else
                    {
                        BlueprintDatabaseFolder virtualSource = new BlueprintDatabaseFolder(BlueprintTransfer.Instance.Incoming);
                        virtualSource.Name = "Transfers";
                        return new BlueprintFolder(new VirtualFolderSource(virtualSource), true);
                    }

                }
            }
        }

        /// <summary>
        /// Always shows only the transfer database, whatever the spawning option. The server uses
        /// Outgoing; anything that is not the server, including offline, uses Incoming.
        /// </summary>
        public static BlueprintFolder GetMpTransferFolder()
        {
            IFolderSource actualPlayer = GetPlayerBlueprintSource();


            if (Net.IsServer)
            {
                BlueprintDatabaseFolder virtualSource = new
                    BlueprintDatabaseFolder(BlueprintTransfer.Instance.Outgoing);
                virtualSource.Name = "Transfers";
                return new BlueprintFolder(new VirtualFolderSource(
                   virtualSource), true);
            }
            else
            {
                BlueprintDatabaseFolder virtualSource = new BlueprintDatabaseFolder(BlueprintTransfer.Instance.Incoming);
                virtualSource.Name = "Transfers";
                return new BlueprintFolder(new VirtualFolderSource(virtualSource), true); ;
            }
        }




        /// <summary>
        /// Returns the plain player folder whatever the network state, unlike
        /// GetPlayerBlueprintFolder.
        /// </summary>
        public static BlueprintFolder GetPlayerBlueprintFolderOnly()
        {

            return new BlueprintFolder(GetPlayerBlueprintSource(), false);

        }

        public static PlanetFolder GetPlayerPlanetFolder()
        {
            return new PlanetFolder(GetPlayerPlanetSource(), false);
        }

        public static ModFolder GetPlayerModFolder()
        {
            return new ModFolder(GetPlayerModSource(), false);
        }



        /// <summary>
        /// Unlike the profile sources, this neither checks for nor creates the StreamingDir
        /// "Blueprints" directory.
        /// </summary>
        public static IFolderSource GetBuiltInBlueprintSource(bool forceReadOnly = false)
        {
            return new FilesystemFolderSource(SeltaVel.Core.Constants.Get.PermanentPaths.StreamingDir().Append("Blueprints").ToString(), forceReadOnly);
        }

        public static IFolderSource GetBuiltInPlanetSource(bool forceReadOnly = false)
        {
            return new FilesystemFolderSource(SeltaVel.Core.Constants.Get.PermanentPaths.StreamingDir().Append("Worlds").ToString(), forceReadOnly);
        }

        /// <summary>
        /// Marked obsolete, so any caller gets a compiler warning pointing to GetSubObjectFolder.
        /// </summary>
        [System.Obsolete("Use GetSubObjectFolder")]
        public static BlueprintFolder GetOldSubObjectFolder()
        {
            return new BlueprintFolder(new FilesystemFolderSource(SeltaVel.Core.Constants.Get.ProfilePaths.OldSubConstructsDir().ToString(), false), false);
        }

        public static BlueprintFolder GetSubObjectFolder()
        {
            return new BlueprintFolder(new FilesystemFolderSource(SeltaVel.Core.Constants.Get.ProfilePaths.SubObjectDir().ToString(), false), false);
        }

        [System.Obsolete("Use GetPrefabFolder")]
        public static BlueprintFolder GetOldPrefabFolder()
        {
            return new BlueprintFolder(new FilesystemFolderSource(SeltaVel.Core.Constants.Get.ProfilePaths.OldPrefabDir().ToString(), false), false);
        }

        public static BlueprintFolder GetPrefabFolder()
        {
            return new BlueprintFolder(new FilesystemFolderSource(SeltaVel.Core.Constants.Get.ProfilePaths.PrefabDir().ToString(), false), false);
        }



        /// <summary>
        /// The folder's second flag is the inverse of the profile's AllowBuiltInModification
        /// setting, so built-in blueprints are editable only when that setting allows it.
        /// </summary>
        public static BlueprintFolder GetBuiltInBlueprintFolder()
        {
            return new BlueprintFolder(GetBuiltInBlueprintSource(false), !ProfileManager.Instance.GetModule<MGameplay_Ftd>().AllowBuiltInModification);
        }

        /// <summary>
        /// Offline, this merges the player, built-in and autosave sources. Online, the autosave
        /// source is never included.
        /// </summary>
        public static BlueprintFolder GetCombinedBlueprintFolder(bool saving)
        {
            string key = "blueprintKey";
            IFolderSource actualPlayer = GetPlayerBlueprintSource();
            // The built-in source is forced read-only unless the profile allows built-in
            // modification.
            IFolderSource actualBuiltIn = GetBuiltInBlueprintSource(!ProfileManager.Instance.GetModule<MGameplay_Ftd>().AllowBuiltInModification);
            IFolderSource actualAutosave = GetPlayerAutosaveSource(saving);

            // The autosave mode only changes the label shown for the autosave source, not whether
            // that source is included.
            SeltaVel.PlayerProfiles.AutosaveMode mode = ProfileManager.Instance.GetModule<MVehicleAutosave>().Mode;

            if (mode == SeltaVel.PlayerProfiles.AutosaveMode.Disabled)
            {
                actualAutosave.Name = "Autosaves (disabled)";
            }
            else if (mode == SeltaVel.PlayerProfiles.AutosaveMode.OptInOnly)
            {
                actualAutosave.Name = "Autosaves (opt-in only)";
            }
            else
            {
                actualAutosave.Name = "Autosaves (designer)";
            }

            // The player's source is labelled with the current profile name.
            actualPlayer.Name = ProfileManager.Instance.GetProfileName();
            actualBuiltIn.Name = "Built In";

            if (!Net.IsServer && !Net.IsClient)
            {
                return new BlueprintFolder(new VirtualFolderSource(actualPlayer, actualBuiltIn, actualAutosave), true);
            }
            else
            {
                // The condition reduces to saving or option FullAlive or option FullDamaged. For
                // example, saving false with FullDamaged gives !(true && true) = false, then OR
                // true, so the folder is merged. Saving true passes with any option. Saving false
                // with another option falls through to transfers only.
                if (!(!saving && InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions !=
                    BlueprintSpawningOptions.FullAlive) || InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.FullDamaged)
                {
                    // The merged online view holds the player, built-in and transfer sources, with
                    // the server using Outgoing and a client Incoming.
                    if (Net.IsServer)
                    {
                        BlueprintDatabaseFolder virtualSource = new
                            BlueprintDatabaseFolder(BlueprintTransfer.Instance.Outgoing);
                        virtualSource.Name = "Transfers";
                        return new BlueprintFolder(new VirtualFolderSource(actualPlayer, actualBuiltIn,
                            virtualSource), true);
                    }
                    else
                    {
                        BlueprintDatabaseFolder virtualSource = new BlueprintDatabaseFolder(BlueprintTransfer.Instance.Incoming);
                        virtualSource.Name = "Transfers";
                        return new BlueprintFolder(new VirtualFolderSource(actualPlayer, actualBuiltIn, virtualSource), true); ;
                    }
                }
                else

                {
                    // Only the transfer database is offered here, so neither player nor built-in
                    // blueprints are reachable in this case.
                    if (Net.IsServer)
                    {
                        BlueprintDatabaseFolder virtualSource = new BlueprintDatabaseFolder(BlueprintTransfer.Instance.Outgoing);
                        virtualSource.Name = "Transfers";
                        return new BlueprintFolder(new VirtualFolderSource(virtualSource), true);
                    }
                    else
                    {
                        BlueprintDatabaseFolder virtualSource = new BlueprintDatabaseFolder(BlueprintTransfer.Instance.Incoming);
                        virtualSource.Name = "Transfers";
                        return new BlueprintFolder(new VirtualFolderSource(virtualSource), true);
                    }

                }
            }


        }

        /// <summary>
        /// Merges the player's worlds with the built-in worlds. It has no multiplayer branch, and
        /// the built-in part follows AllowBuiltInModification.
        /// </summary>
        public static PlanetFolder GetCombinedPlanetFolder()
        {
            IFolderSource actualPlayer = GetPlayerPlanetSource();
            IFolderSource actualBuiltIn = GetBuiltInPlanetSource(!ProfileManager.Instance.GetModule<MGameplay_Ftd>().AllowBuiltInModification);

            actualPlayer.Name = ProfileManager.Instance.GetProfileName();
            actualBuiltIn.Name = "Built In";

            return new PlanetFolder(new VirtualFolderSource(actualPlayer, actualBuiltIn), true);
        }
        




        /// <summary>
        /// The built-in source is opened without forcing read-only; the read-only rule comes from
        /// the folder's flag, which is set from AllowBuiltInModification.
        /// </summary>
        public static PlanetFolder GetBuiltInPlanetFolder()
        {
            return new PlanetFolder(GetBuiltInPlanetSource(false), !ProfileManager.Instance.GetModule<MGameplay_Ftd>().AllowBuiltInModification);
        }

        /// <summary>
        /// Wraps the custom battle source, which creates its directory if missing, in a folder with
        /// a false flag.
        /// </summary>
        public static CustomBattleSettingsFolder GetCustomBattleSettingsFolder()
        {
            IFolderSource actualPlayer = GetCustomBattleSettingsSource();

            return new CustomBattleSettingsFolder(actualPlayer, false);
        }
    }



    /// <summary>
    /// A flat, read-only folder over a transfer manager. It has no subfolders and no disk path, and
    /// it cannot create anything.
    /// </summary>
    public class BlueprintDatabaseFolder : IFolderSource
    {
        /// <summary>
        /// Every file listing is delegated to this manager.
        /// </summary>
        public ITransferManager _folder;

        public string Name { get; set; }
        /// <summary>
        /// Reports that the folder exists regardless of the manager's state, matching EnsureExists.
        /// </summary>
        public bool Exists { get { return true; } }

        public BlueprintDatabaseFolder(ITransferManager folder)
        {
            Name = "Transfer Database";
            _folder = folder;
        }
        public string CacheKey => "";
        /// <summary>
        /// Returns the current time on each read, so the folder always looks as if it has just been
        /// modified.
        /// </summary>
        public System.DateTime LastModified => System.DateTime.Now;

        public bool IsReadOnly => true;
        /// <summary>
        /// Any caller that asks for a path gets an InvalidOperationException, so code handling
        /// mixed sources must avoid FullName here.
        /// </summary>
        public string FullName => throw new System.InvalidOperationException("Virtual folders don't have paths.");
        /// <summary>
        /// The pattern is ignored, and every file source the manager reports is returned.
        /// </summary>
        public IEnumerable<IFileSource> GetFiles(string pattern)
        {
            return _folder.GetFileSources();
        }

        public IEnumerable<IFolderSource> GetFolders() => new List<IFolderSource>();
        /// <summary>
        /// GetFolder, CreateFile and CreateFolder return null for any input, so callers must check
        /// for null.
        /// </summary>
        public IFolderSource GetFolder(string name) => null;
        public IFileSource CreateFile(string name, string extension) => null;
        public IFolderSource CreateFolder(string name) => null;
        public bool EnsureExists()
        {
            return true;
        }
    }
    }
