/*
 * Holds one faction's list of designs and keeps their ids tied to that faction. AddDesign gives
 * each new design a fresh id under the faction. The GetDesign overloads and GetId find designs by
 * that id and return null or NoLinkage when nothing matches. After a load, PostLoadInitiate drops
 * null entries, restamps faction ids, resolves corporation links and repairs missing special info.
 * DownloadMissingWorkshopEntries checks each design's file, queues Steam workshop downloads or
 * tries the player folder in place of a built-in file, and reports problems to the player.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.PopUps;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Planets.Factions.Designs
{
    public class WorldSpecificationFactionDesigns
    {
        public ObjectId Id
        {
            get;
            set;
        }

        public List<WorldSpecificationFactionDesign> Designs
        {
            get;
            set;
        }

        [JsonIgnore]
        public int DesignCount
        {
            get
            {
                return this.Designs.Count;
            }
        }

        public WorldSpecificationFactionDesigns(ObjectId factionId)
        {
            this.Id = factionId;
            this.Designs = new List<WorldSpecificationFactionDesign>();
        }

        /// <summary>
        /// The new id combines this collection's faction id with a newly generated object id,
        /// replacing any id the design already had.
        /// </summary>
        public WorldSpecificationFactionDesign AddDesign(WorldSpecificationFactionDesign newDesign)
        {
            newDesign.InsertIntoWorldSpecification(new FactionObjectId(this.Id, new ObjectId(true)));
            this.Designs.Add(newDesign);
            return newDesign;
        }

        /// <summary>
        /// The removed design's object id is set to -1 in place before removal. A design that is
        /// not in the list is left untouched and only logged.
        /// </summary>
        public void RemoveDesign(WorldSpecificationFactionDesign designToRemove)
        {
            bool isPresent = this.Designs.Contains(designToRemove);
            if (isPresent)
            {
                designToRemove.Id.ObjectId.Id = -1;
                this.Designs.Remove(designToRemove);
            }
            else
            {
                AdvLogger.LogError("Design you're trying to remove is not present in the world specification", LogOptions.None);
            }
        }

        /// <summary>
        /// Matches on the object id alone, ignoring the faction part, and returns the first match
        /// or null.
        /// </summary>
        public WorldSpecificationFactionDesign GetDesign(ObjectId i)
        {
            foreach (WorldSpecificationFactionDesign worldSpecificationFactionDesign in this.Designs)
            {
                bool idMatches = worldSpecificationFactionDesign.Id.ObjectId == i;
                if (idMatches)
                {
                    return worldSpecificationFactionDesign;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the full id, faction part and object part together.
        /// </summary>
        public WorldSpecificationFactionDesign GetDesign(FactionObjectId i)
        {
            foreach (WorldSpecificationFactionDesign worldSpecificationFactionDesign in this.Designs)
            {
                bool idMatches = worldSpecificationFactionDesign.Id == i;
                if (idMatches)
                {
                    return worldSpecificationFactionDesign;
                }
            }
            return null;
        }

        public void PostLoadInitiate(FactionSpecificationFaction faction, ObjectId factionIdReference)
        {
            this.Id = factionIdReference;
            // Null entries from the file are dropped first, so every later step can dereference
            // each design.
            this.Designs = this.Designs.Where((WorldSpecificationFactionDesign T) => T != null).ToList<WorldSpecificationFactionDesign>();
            this.Designs.ForEach(delegate (WorldSpecificationFactionDesign T)
            {
                // Each stored design id takes this faction's id, so it agrees with
                // factionIdReference even if the file carried a different one.
                T.Id.FactionId = this.Id;
            });
            foreach (WorldSpecificationFactionDesign worldSpecificationFactionDesign in this.Designs)
            {
                // A missing corporation link becomes NoLinkage. A link that looks valid is
                // replaced with whatever the faction's corporation list returns for it.
                worldSpecificationFactionDesign.CorporationID = (worldSpecificationFactionDesign.CorporationID ?? FactionObjectId.NoLinkage);
                bool appearsValid = worldSpecificationFactionDesign.CorporationID.AppearsValid;
                if (appearsValid)
                {
                    worldSpecificationFactionDesign.CorporationID = faction.Corporations.GetId(worldSpecificationFactionDesign.CorporationID);
                }
                // A blank, updated special info is created if either level is missing, and the
                // problem is reported on the player display.
                bool specialInfoMissing = worldSpecificationFactionDesign.ZENLELIX == null || worldSpecificationFactionDesign.ZENLELIX.ZENLELIX == null;
                if (specialInfoMissing)
                {
                    worldSpecificationFactionDesign.ZENLELIX = new ConstructableSpecialInfo();
                    worldSpecificationFactionDesign.ZENLELIX.UpdateToLatestVersion();
                    AdvLogger.LogError(_locFile.Format("Error_ConstructableSpecialInfoMissing_Desc", "Design {0} is missing it's Constructable Special Info. Blank info has been created for it.", new object[] { worldSpecificationFactionDesign.Name }), LogOptions.LogToPlayerDisplay);
                }
            }
        }

        /// <summary>
        /// Recomputes each design's file status and handles only designs whose file is missing,
        /// according to FileSource. Planet-transferred designs are left as they are.
        /// </summary>
        public void DownloadMissingWorkshopEntries()
        {
            for (int i = 0; i < this.DesignCount; i++)
            {
                // design is declared inside the loop, so each pair of callbacks below keeps its
                // own design rather than the last one in the list.
                WorldSpecificationFactionDesign design = this.Designs[i];
                bool fileMissing = !design.CalcFileFoundStatus();
                if (fileMissing)
                {
                    bool fromWorkshop = design.FileSource == FactionDesignFileSource.SteamWorkshop;
                    if (fromWorkshop)
                    {
                        bool initialized = SteamWrapper.Initialized;
                        if (initialized)
                        {
                            // The download finishes later through the callbacks, which set both
                            // FileFound and FileFoundExternal.
                            WorkshopItemRequest request = new WorkshopItemRequest
                            {
                                WorkshopIdentifier = Strings.StringToULong(design.ExternalSourceIdentifier).ReturnIfSuccess(0UL),
                                FileName = design.AutoDownloadFilename,
                                CheckExistsOnly = false,
                                fnSuccess = delegate (WorkshopItemRequest r)
                                {
                                    design.FileFoundExternal = FactionDesignFileFoundState.Found;
                                    design.FileFound = FactionDesignFileFoundState.Found;
                                    GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Error_WorkshopDownloadSuccess", "Workshop download success", true), _locFile.Format("Error_WorkshopDownloadSuccess_Desc", "Design {0} Requested Steam workshop download {1} and saved the file to {2}", new object[]
                                    {
                                        design.Name,
                                        design.ExternalSourceIdentifier,
                                        design.AutoDownloadFilename
                                    })));
                                },
                                fnFailure = delegate (WorkshopItemRequest r)
                                {
                                    design.FileFoundExternal = FactionDesignFileFoundState.NotFound;
                                    design.FileFound = FactionDesignFileFoundState.NotFound;
                                    AdvLogger.LogError(_locFile.Format("Error_WorkshopDownloadFailure_Desc", "Design {0} Requested Steam workshop download {1} and failed", new object[]
                                    {
                                        design.Name,
                                        design.ExternalSourceIdentifier
                                    }), LogOptions.LogToPlayerDisplay);
                                }
                            };
                            WorkshopItemGetter.Instance.AddRequest(request);
                        }
                        else
                        {
                            AdvLogger.LogError(_locFile.Format("Error_WorkshopDownloadRequired_Desc", "Design {0} Needs Steam workshop download of file ID {1} to create file of name {2}. You are not connected to steam and as such cannot perform this download.", new object[]
                            {
                                design.Name,
                                design.ExternalSourceIdentifier,
                                design.AutoDownloadFilename
                            }), LogOptions.LogToPlayerDisplay);
                        }
                    }
                    else
                    {
                        bool builtIn = design.FileSource == FactionDesignFileSource.BuiltIn;
                        if (builtIn)
                        {
                            // Tries the player folder under the same name; if the file is found
                            // there, the design keeps PlayerFolder as its source.
                            design.FileSource = FactionDesignFileSource.PlayerFolder;
                            bool foundInPlayerFolder = design.CalcFileFoundStatus();
                            if (foundInPlayerFolder)
                            {
                                GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Error_NoBuiltInFilePlayerProfile", "No built in file", true), _locFile.Format("Error_NoBuiltInFilePlayerProfile_Desc", "Design (name: {0}) expects a file of name {1} to be shipped with game but no file exists. A file of that name does exist in your player profile constructables folder so we'll use that instead.", new object[]
                                {
                                    design.Name,
                                    design.Filename
                                })));
                            }
                            else
                            {
                                // Restores the built-in source and recomputes the status, so
                                // FileFound shows the built-in lookup again.
                                design.FileSource = FactionDesignFileSource.BuiltIn;
                                design.CalcFileFoundStatus();
                                AdvLogger.LogError(_locFile.Format("Error_NoBuiltInFile_Desc", "Design (name: {0}) expects a file of name {1} to be shipped with game... but no file exists. A file of name {1} also does not exist in your player profile constructables folder but if you placed a file of name {1} there then this error could be avoided.", new object[]
                                {
                                    design.Name,
                                    design.Filename
                                }), LogOptions.LogToPlayerDisplay);
                            }
                        }
                        else
                        {
                            bool fromPlayerFolder = design.FileSource == FactionDesignFileSource.PlayerFolder;
                            if (fromPlayerFolder)
                            {
                                AdvLogger.LogError(string.Format(_locFile.Get("Error_NoPlayerProfileConstructableFile_Desc", "Design (name: {0}) expects a file of name {1} to be in your player profile constructables folder.. but no file of that name exists there. If you placed a file of name {1} there then this error could be avoided.", true),
                                    design.Name,
                                    design.Filename
                                ), LogOptions.LogToPlayerDisplay);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored Id instance of the matching design, not the argument. A null, invalid
        /// or unmatched id gives NoLinkage.
        /// </summary>
        public FactionObjectId GetId(FactionObjectId id)
        {
            bool appearsValid = id?.AppearsValid ?? false;
            FactionObjectId result;
            if (appearsValid)
            {
                WorldSpecificationFactionDesign worldSpecificationFactionDesign = (from f in this.Designs
                                                                                   where f.Id == id
                                                                                   select f).FirstOrDefault<WorldSpecificationFactionDesign>();
                bool found = worldSpecificationFactionDesign != null;
                if (found)
                {
                    result = worldSpecificationFactionDesign.Id;
                }
                else
                {
                    result = FactionObjectId.NoLinkage;
                }
            }
            else
            {
                result = FactionObjectId.NoLinkage;
            }
            return result;
        }

        /// <summary>
        /// Finds the faction through FactionSpecifications.i, then the design by object id. Returns
        /// null if the id is invalid or the faction is not found.
        /// </summary>
        public static WorldSpecificationFactionDesign GetDesignOfFaction(FactionObjectId id)
        {
            bool idInvalid = id == null || !id.AppearsValid;
            WorldSpecificationFactionDesign result;
            if (idInvalid)
            {
                result = null;
            }
            else
            {
                FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(id.FactionId);
                result = ((faction != null) ? faction.Designs.GetDesign(id.ObjectId) : null);
            }
            return result;
        }

        /// <summary>
        /// Supplies the localised message text; each call passes the English fallback together with
        /// the key.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Factions_WorldSpecificationFactionDesigns");
    }
}
