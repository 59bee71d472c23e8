/*
 * Validates a faction design and collects each problem into an ErrorReturnHolder as a localized
 * description, sometimes with a Fix delegate and its description for the caller to apply later.
 * Check runs four checks on a non-null design, each adding at most one error, so the holder lists
 * them in call order. CheckFileExists may compute the design's file-found status as a side effect.
 * The Fix delegates capture the design and change it or queue a workshop download only when
 * invoked.
 */
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Planets.Factions.Designs
{
    using ReturnHolder = ErrorReturnHolder;
    using Return = ErrorReturn;

	public static class FactionDesignChecker
    {
        /// <summary>
        /// Shared localisation file; Get and Format take a key plus the English default text, and
        /// Format fills the {n} slots from the object array.
        /// </summary>
        public static ILocFile _locFile = Localisation.Loc.GetFile("Factions_FactionDesignChecker");


		/// <summary>
		/// A null design returns an empty holder, so it reports no errors.
		/// </summary>
		public static ErrorReturnHolder Check(WorldSpecificationFactionDesign d)
        {
            ReturnHolder r = new ReturnHolder();

            if (d != null)
            {
                // All four checks run even when an earlier one fails, so one design can collect
                // several errors.
                CheckFileExists(r, d);
                ZENLELIXExists(r, d);
                CheckResourceNotEmpty(r, d);

                CheckAliveVolumeNot0(r, d);
            }

            return r;
        }

        /// <summary>
        /// AliveVolume of zero or below, negative included, is reported; this check has no fix.
        /// </summary>
        private static void CheckAliveVolumeNot0(ErrorReturnHolder e, WorldSpecificationFactionDesign d)
        {
            // Volume is only judged once the information vector exists and has the nominal length;
            // otherwise ZENLELIXExists already reports it.
            if (d.ZENLELIX != null && d.ZENLELIX.ZENLELIX != null && d.ZENLELIX.ZENLELIX.Length == ConstructableSpecialInfo.NominalLength)
            {
                if (d.ZENLELIX.AliveVolume <= 0)
                {
                    ErrorReturnHolder holder = e;
                    Return error = new Return();
                    error.Description = _locFile.Format("Error_VolumeOfDesignIs0", "The volume of design {0} is 0. Reload the attributes from file to fix this.", new object[]{d.Name});
                    holder.AddError(error);
                }
            }

        }

        private static void CheckResourceNotEmpty(ErrorReturnHolder e, WorldSpecificationFactionDesign d)
        {
            // Exact comparison with zero: any nonzero converted cost passes, including a tiny one.
            if (d.ResourceCost.ConvertToResourcePointCost() == 0.0)
            {
                ErrorReturnHolder holder = e;
                Return error = new Return();
                error.Description = _locFile.Format("Error_ResourceCostIs0", "The resource cost for {0} is 0. Reload the attributes from file to fix this.", new object[]{d.Name});
                holder.AddError(error);
            }
        }
        

		/// <summary>
		/// Checks ZENLELIX layer by layer: a null object, a null inner array, a wrong length, then
		/// all entries unset. Each branch returns, so only the first failing layer is reported.
		/// </summary>
		private static void ZENLELIXExists(ErrorReturnHolder e, WorldSpecificationFactionDesign d)
        {
            if (d.ZENLELIX == null)
            {
                ErrorReturnHolder holder = e;
				Return error = new Return();
                error.Description = _locFile.Format("Error_ConstructableSpecialInfo", "The Constructable Special Info for {0} is null. This can cause crashes and is due to a bug.", new object[]{d.Name});
                // The fix replaces the whole object, so any other values it held are discarded
                // when the caller applies it.
                error.Fix = delegate {
                    d.ZENLELIX = new ConstructableSpecialInfo();
                };
                error.FixDescription = _locFile.Get("Error_ConstructableSpecialInfo_Desc", "Create a blank Constructable Special Info object for the design."
                    , true);
                holder.AddError(error);
                return;
            }
            if (d.ZENLELIX.ZENLELIX == null)
            {
                ErrorReturnHolder holder = e;
				Return error = new Return();
                error.Description = _locFile.Format("Error_NullVectorOfInformation", "The Constructable Special Info for {0} contains a null vector of information. This can cause crashes and is due to a bug.", new object[]{d.Name});
                error.Fix = delegate {
                    d.ZENLELIX = new ConstructableSpecialInfo();
                };
                error.FixDescription = _locFile.Get("Error_NullVectorOfInformation_Desc", "Create a blank Constructable Special Info object for the design."
                    , true);
                holder.AddError(error);
                return;
            }

            // A wrong-length vector is reported without a Fix, because no automatic repair is
            // offered.
            if (ConstructableSpecialInfo.NominalLength != d.ZENLELIX.ZENLELIX.Length)
            {
                ErrorReturnHolder holder = e;
				Return error = new Return();
                error.Description = _locFile.Format("Error_VectorOfInformation", "The Constructable Special Info for {0} contains a vector of information that is not the correct length. This can cause crashes and is due to a bug. No fix exists."
                    , new object[]{d.Name});
                holder.AddError(error);
                return;
            }

            // An entry of -1 counts as unset. An array where every entry is -1 leaves this false,
            // while one entry such as 0.5 sets it and ends the scan early.
            bool anyEntrySet = false;

			for (int index = 0; index < d.ZENLELIX.ZENLELIX.Length; index++)
            {
                if (d.ZENLELIX.ZENLELIX[index] != -1.0f)
                {
                    anyEntrySet = true;
                    break;
                }
            }

            if (!anyEntrySet)
            {
                // The blueprint file is looked up here and again inside the fix, so applying the
                // fix later reads the file as it exists then.
                if (d.GetBlueprintFile(false).Exists)
                {
                    ErrorReturnHolder holder = e;
					Return error = new Return();
                    error.Description = _locFile.Format("Error_EmptyVectorOfInformation", "The Constructable Special Info for {0} contains a vector of information that is completely unpopulated. This can cause crashes and is due to a bug. You can reload the attributes from file."
                        , new object[]{d.Name});
                    error.Fix = delegate {
                        d.HarvestAttributesFromBlueprint(d.GetBlueprintFile(false).Load(true));
                    };
                    error.FixDescription = _locFile.Get("Error_EmptyVectorOfInformation_Desc", "Load the attributes back from the blueprint file."
                        , true);
                    holder.AddError(error);
                    return;
                }

                // With no blueprint file on disk, the same problem is reported with no Fix.
                ErrorReturnHolder noFileHolder = e;
                Return noFileError = new Return();
                noFileError.Description = _locFile.Format("Error_EmptyVectorOfInformationNoValidFile", "The Constructable Special Info for {0} contains a vector of information that is completely unpopulated. This can cause crashes and is due to a bug. You can reload the attributes from file but you don't have a valid file to load from."
                    , new object[]{d.Name});
                noFileHolder.AddError(noFileError);
            }
        }

		/// <summary>
		/// The file status is computed lazily on the first check. Only NotFound produces errors;
		/// Found and other states pass silently.
		/// </summary>
		private static void CheckFileExists(ErrorReturnHolder e, WorldSpecificationFactionDesign d)
        {
            if (d.FileFound == FactionDesignFileFoundState.Unchecked)
            {
                d.CalcFileFoundStatus();
            }

            if (d.FileFound == FactionDesignFileFoundState.NotFound)
            {
                // One error per source: built-in and player-folder files get no fix, and sources
                // other than the three tested here add nothing.
                if (d.FileSource == FactionDesignFileSource.BuiltIn)
                {
                    ErrorReturnHolder holder = e;
                    Return error = new Return();
                    error.Description = _locFile.Format("Error_FileDoesNotExist", "Design {0} is looking for a built in file of name {1}. {1} does not exist. You need to link to a valid file or remove this design.", new object[]{d.Name, d.Filename});
                    holder.AddError(error);
                    return;
                }
                if (d.FileSource == FactionDesignFileSource.PlayerFolder)
                {
                    ErrorReturnHolder holder = e;
					Return error = new Return();
                    error.Description = _locFile.Format("Error_PlayerFileDoesNotExist", "Design {0} is looking for a player made file of name {1}. {1} does not exist. You need to link to a valid file or remove this design.", new object[]{d.Name, d.Filename});
                    holder.AddError(error);
                    return;
                }

                if (d.FileSource == FactionDesignFileSource.SteamWorkshop)
                {
                    // The download fix is offered only when SteamWrapper reports it is
                    // initialized; otherwise the offline error below is reported instead.
                    if (SteamWrapper.Initialized)
                    {
                        ErrorReturnHolder holder = e;
						Return error = new Return();
                        error.Description = _locFile.Format("Error_WorkshopFileIdToDownload", "Design {0} is looking for a workshop file ID {1} to download (it will save it with the file name {2} and currently that file does not exist). Fix by prompting the download or, if that does not work, by specifying a valid workshop ID or changing the source.", new object[]{d.Name, d.ExternalSourceIdentifier, d.AutoDownloadFilename});
                        error.Fix = delegate {
                            WorkshopItemRequest workshopItemRequest = new WorkshopItemRequest();
                            // An identifier that does not parse as an unsigned long falls back to
                            // workshop id 0.
                            workshopItemRequest.WorkshopIdentifier = Strings.StringToULong(d.ExternalSourceIdentifier).ReturnIfSuccess(0uL);
                            workshopItemRequest.FileName = d.AutoDownloadFilename;
                            workshopItemRequest.CheckExistsOnly = false;
                            // On success the workshop item is known to exist and the file status
                            // goes back to Unchecked, so a later check re-reads it; the failure
                            // branch sets NotFound.
                            workshopItemRequest.fnSuccess = delegate(WorkshopItemRequest r)
                            {
                                d.FileFoundExternal = FactionDesignFileFoundState.Found;
                                d.FileFound = FactionDesignFileFoundState.Unchecked;

                                GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_WorkshopDownloadSuccess", "Workshop download success"
                                    , true), _locFile.Format("Popup_WorkshopDownloadSuccess_Desc", "Design {0} Requested Steam workshop download {1} and saved the file to {2}"
                                    , new object[]{d.Name, d.ExternalSourceIdentifier, d.AutoDownloadFilename})));
                            };
                            // On failure both the external and local states become NotFound and
                            // the error is logged, so the next Check reports the missing file
                            // again.
                            workshopItemRequest.fnFailure = delegate(WorkshopItemRequest r)
                            {
                                d.FileFoundExternal = FactionDesignFileFoundState.NotFound;
                                d.FileFound = FactionDesignFileFoundState.NotFound;

                                AdvLogger.LogError(_locFile.Format("Popup_WorkshopDownloadFailure_Desc", "Design {0} Requested Steam workshop download {1} and failed"
                                    , new object[]{d.Name, d.ExternalSourceIdentifier}));
                            };
                            // The request is only queued; the success or failure callback runs
                            // later when the getter handles it.
                            global::WorkshopItemGetter.Instance.AddRequest(workshopItemRequest);
                        };
                        error.FixDescription = _locFile.Get("Error_WorkshopFileIdToDownload_Desc", "Prompt the download from the steam workshop."
                            , true);
                        holder.AddError(error);
                        return;
                    }

                    // Offline case: the same missing-file description but no Fix, since a download
                    // cannot be started.
                    ErrorReturnHolder offlineHolder = e;
                    Return offlineError = new Return();
                    offlineError.Description = _locFile.Format("Error_WorkshopFileIdToDownloadNoConnection", "Design {0} is looking for a workshop file ID {1} to download (it will save it with the file name {2} and currently that file does not exist). You are not connected to steam so you cannot download the item.", new object[]{d.Name, d.ExternalSourceIdentifier, d.AutoDownloadFilename});
                    offlineHolder.AddError(offlineError);
                }

            }
        }
    }
}
