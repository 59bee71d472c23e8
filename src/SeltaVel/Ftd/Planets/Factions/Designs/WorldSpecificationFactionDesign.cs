/*
 * Describes one design a faction can field, and derives its spawn rules, file location and combat
 * ratings from stored fields. FileSource decides where the blueprint is looked for: the built-in
 * folder, the player folder, or a planet-identifier subpath for workshop and planet-transferred
 * files. CalcFileFoundStatus, GetBlueprintFile and GetChecksum all follow that choice, so Filename
 * and FileSource must be set before their results mean anything. HarvestAttributesFromBlueprint
 * copies measured data from a loaded blueprint into ZENLELIX, the dimensions and ResourceCost. The
 * JsonIgnore properties then recompute firepower, supply and Strength from those values on every
 * read. Spawning code calls CheckConstraints, GetChanceForSpec and the spawn offset and rotation
 * helpers.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions.GenericFleets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.PlayerStrengthAssessment;
using SeltaVel.Localisation.Widgets;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;
using SeltaVel.Ui.Special.PopUps;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Planets.Factions.Designs
{
    /// <summary>
    /// One design a faction can field: where its blueprint file lives, when and how often it may
    /// spawn, and ratings derived from the blueprint's special info (ZENLELIX).
    /// </summary>
    public class WorldSpecificationFactionDesign
    {
        /// <summary>
        /// InsertIntoWorldSpecification sets this id. CheckConstraints counts live forces whose
        /// source design id equals it, and the owning collection finds designs by it.
        /// </summary>
        public FactionObjectId Id
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the result of the last CalcFileFoundStatus for the local file. While it is
        /// Unchecked, UpdateFilenameAndChangeFileFoundStatus looks again even if the name has not
        /// changed.
        /// </summary>
        public FactionDesignFileFoundState FileFound
        {
            get;
            set;
        }

        /// <summary>
        /// Status for the external source. It goes back to Unchecked whenever
        /// ExternalSourceIdentifier changes, and the workshop download callbacks set it to Found or
        /// NotFound.
        /// </summary>
        public FactionDesignFileFoundState FileFoundExternal
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses the lookup rule. BuiltIn and PlayerFolder use Filename directly, while
        /// SteamWorkshop and TransferedWithPlanet use AutoDownloadFilename.
        /// </summary>
        public FactionDesignFileSource FileSource
        {
            get;
            set;
        } = FactionDesignFileSource.BuiltIn;

        /// <summary>
        /// Stored without the .blueprint extension, which every lookup appends.
        /// </summary>
        public string Filename
        {
            get;
            set;
        } = "";

        /// <summary>
        /// Parsed as an unsigned number when a workshop download is requested; a value that fails
        /// to parse is sent as 0.
        /// </summary>
        public string ExternalSourceIdentifier
        {
            get;
            set;
        } = "";

        public FactionDesignVisibility Visibility
        {
            get;
            set;
        } = FactionDesignVisibility.AlwaysVisible;

        public FactionDesignMainMenuSpawn MainMenuSpawnOptions
        {
            get;
            set;
        } = FactionDesignMainMenuSpawn.CanSpawn;

        public CampaignSpawnOptions CampaignSpawnOptions
        {
            get;
            set;
        } = CampaignSpawnOptions.All;

        public FactionObjectId CorporationID
        {
            get;
            set;
        }

        public List<DesignGenericFleetSubscription> GenericFleetSubscriptions
        {
            get;
            set;
        } = new List<DesignGenericFleetSubscription>();

        public CampaignObjectiveUsage CampaignObjectives
        {
            get;
            set;
        } = CampaignObjectiveUsage.NEW_DEFAULT;

        public string Name
        {
            get;
            set;
        } = "";

        public LocalStringScraped Description
        {
            get;
            set;
        } = new LocalStringScraped("");

        /// <summary>
        /// CheckConstraints treats zero or any negative value, including this default of -1, as no
        /// limit on live instances.
        /// </summary>
        public int MaximumConcurrentInstances
        {
            get;
            set;
        } = -1;

        public enumConstructableTypes ConstructableType
        {
            get;
            set;
        } = enumConstructableTypes.vehicle;

        [Obsolete("No longer used")]
        public int BattlePoints
        {
            get;
            set;
        } = 5;

        /// <summary>
        /// Lower bound, in hours, of the inclusive time window that CheckConstraints tests.
        /// </summary>
        public float SeenAfter_Hours
        {
            get;
            set;
        }

        /// <summary>
        /// Upper bound of the same inclusive window.
        /// </summary>
        public float SeenBefore_Hours
        {
            get;
            set;
        } = 10000f;

        public float RelativeChanceOfSpawn
        {
            get;
            set;
        } = 1f;

        public enumBlueprintType BlueprintType
        {
            get;
            set;
        }

        /// <summary>
        /// HarvestAttributesFromBlueprint overwrites this from the blueprint's MinCords. Together
        /// with MaximumDimensions it gives Size and the box built by GetBoundingBox.
        /// </summary>
        public Vector3i MinimumDimensions
        {
            get;
            set;
        } = new Vector3i(-5, -5, -5);

        public Vector3i MaximumDimensions
        {
            get;
            set;
        } = new Vector3i(5, 5, 5);
             
        /// <summary>
        /// Yaw size used by GetRandomSpawnRotation, applied with the opposite sign on each side of
        /// x = 0.
        /// </summary>
        public float SpawnBroadsideAngle
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the offset generator in GetRandomSpawnPointOffset; the first, second and third
        /// Spawn*Arg values are passed to it in that order.
        /// </summary>
        public SpawnDelgate eSpawnDelegate
        {
            get;
            set;
        }

        public float SpawnFirstArg
        {
            get;
            set;
        }

        public float SpawnSecondArg
        {
            get;
            set;
        }

        public float SpawnThirdArg
        {
            get;
            set;
        }

        /// <summary>
        /// PostLoadInitiate replaces this with a blank, updated instance if it or its inner
        /// ZENLELIX is null. Every capacity and firepower reading below is taken from here.
        /// </summary>
        public ConstructableSpecialInfo ZENLELIX
        {
            get;
            set;
        } = new ConstructableSpecialInfo();

        [JsonIgnore]
        public float RepairCapacity => this.ZENLELIX.RepairOther;

        [JsonIgnore]
        public float HarvestCapacity => this.ZENLELIX.ResourceGatherers;

        /// <summary>
        /// The part of capacity that is not filled at spawn. For example, capacity 1000 with
        /// procurement 0.3 gives 700 here and 300 from MaterialProcurementAmount.
        /// </summary>
        [JsonIgnore]
        public float MaterialSupplyCapacity => this.ZENLELIX.MaterialCapacity * (1f - this.ZENLELIX.MaterialProcurement0to1);

        /// <summary>
        /// Same split as for material, applied to energy capacity and energy procurement.
        /// </summary>
        [JsonIgnore]
        public float EnergySupplyCapacity => this.ZENLELIX.EnergyCapacity * (1f - this.ZENLELIX.EnergyProcurement0to1);

        [JsonIgnore]
        public float MaterialProcurementAmount => this.ZENLELIX.MaterialCapacity * this.ZENLELIX.MaterialProcurement0to1;

        public string TypeTags
        {
            get;
            set;
        } = "";

        /// <summary>
        /// Corner-to-corner extent. With the default corners, (5,5,5) - (-5,-5,-5) = (10,10,10).
        /// </summary>
        [JsonIgnore]
        public Vector3i Size
        {
            get
            {
                return this.MaximumDimensions - this.MinimumDimensions;
            }
        }

        /// <summary>
        /// Added after FirepowerMultiplier is applied. For example, measured 100, multiplier 1.5
        /// and plus-minus -20 give 130 in TotalAdjustedFirepower.
        /// </summary>
        public float FirepowerPlusMinus
        {
            get;
            set;
        } = 0f;

        public float FirepowerMultiplier
        {
            get;
            set;
        } = 1f;

        public float VsAirFactor
        {
            get;
            set;
        } = 1f;

        public float VsGroundFactor
        {
            get;
            set;
        } = 1f;

        /// <summary>
        /// Defaults to 0, so underwater firepower is zero unless this is set.
        /// AverageAdjustedFirepower does not use it in any case.
        /// </summary>
        public float VsUnderseaFactor
        {
            get;
            set;
        } = 0f;

        public float PatrolFactor
        {
            get;
            set;
        } = 1f;

        public string SongHashTags
        {
            get;
            set;
        } = "";

        [JsonIgnore]
        public float TotalMeasuredFirepower
        {
            get
            {
                return this.ZENLELIX.TotalFirepower;
            }
        }

        [JsonIgnore]
        public float TotalAdjustedFirepower
        {
            get
            {
                return this.TotalMeasuredFirepower * this.FirepowerMultiplier + this.FirepowerPlusMinus;
            }
        }

        [JsonIgnore]
        public float TotalAdjustedFirepowerVsFastOrAir
        {
            get
            {
                return this.TotalAdjustedFirepower * this.VsAirFactor;
            }
        }

        [JsonIgnore]
        public float TotalAdjustedFirepowerVsLowAndSlow
        {
            get
            {
                return this.TotalAdjustedFirepower * this.VsGroundFactor;
            }
        }

        [JsonIgnore]
        public float TotalAdjustedFirepowerVsUnderwater
        {
            get
            {
                return this.TotalAdjustedFirepower * this.VsUnderseaFactor;
            }
        }

        [Obsolete("Now obsolete")]
        public DesignDifficulty Difficulty
        {
            get;
            set;
        } = DesignDifficulty.Easy;

        /// <summary>
        /// Sorts Strength into quarters of StrengthAssessment.MaximumStrength. With a maximum of
        /// 100, strength 24 is Easy, 40 Regular, 70 Expert, and 75 or more Godly. A value exactly
        /// on a boundary goes to the higher band.
        /// </summary>
        public DesignDifficulty DifficultyFromFirepowerToMaterialRatio()
        {
            float strength = this.Strength;
            bool belowQuarter = strength < StrengthAssessment.MaximumStrength * 0.25f;
            DesignDifficulty result;
            if (belowQuarter)
            {
                result = DesignDifficulty.Easy;
            }
            else
            {
                bool belowHalf = strength < StrengthAssessment.MaximumStrength * 0.5f;
                if (belowHalf)
                {
                    result = DesignDifficulty.Regular;
                }
                else
                {
                    bool belowThreeQuarters = strength < StrengthAssessment.MaximumStrength * 0.75f;
                    if (belowThreeQuarters)
                    {
                        result = DesignDifficulty.Expert;
                    }
                    else
                    {
                        result = DesignDifficulty.Godly;
                    }
                }
            }
            return result;
        }

        public ResourcePacket ResourceCost
        {
            get;
            set;
        } = new ResourcePacket();

        /// <summary>
        /// Mean of the air and ground firepower per unit of material in ResourceCost.
        /// </summary>
        [JsonIgnore]
        public float FirepowerToMaterialRatio => AverageAdjustedFirepower / ResourceCost.Material;

        [JsonIgnore]
        public float AverageAdjustedFirepower => (TotalAdjustedFirepowerVsFastOrAir + TotalAdjustedFirepowerVsLowAndSlow) / 2f;

        /// <summary>
        /// Falls back to 10 when the measured value is zero or negative.
        /// </summary>
        [JsonIgnore]
        public float EffectiveHealthPerMaterial => ZENLELIX.EffectiveHealthPerMaterial > 0 ? ZENLELIX.EffectiveHealthPerMaterial : 10;

        /// <summary>
        /// Worked example: average firepower 200 at material cost 1000 gives a ratio of 0.2. With
        /// no measured health per material the fallback of 10 applies, so Strength = 0.2 * 10 * 30
        /// = 60.
        /// </summary>
        [JsonIgnore]
        public float Strength => FirepowerToMaterialRatio * EffectiveHealthPerMaterial * 30f;

        public float AdventureModeDifficultyMean
        {
            get;
            set;
        } = 50f;

        public float AdventureModeDifficultySigma
        {
            get;
            set;
        } = 10f;

        public float AdventureModeChance
        {
            get;
            set;
        } = 1f;

        /// <summary>
        /// MD5 of the blueprint as last stored by GetChecksum(true); it stays empty until then.
        /// </summary>
        public string ChecksumOfFile
        {
            get;
            set;
        } = "";

        public float DesiredEngagementRange
        {
            get;
            set;
        } = 1000f;

        /// <summary>
        /// Runs before JSON fills properties, so a freshly built ZENLELIX is already current even if the
        /// file omits it.
        /// </summary>
        public WorldSpecificationFactionDesign()
        {
            this.ZENLELIX.UpdateLength();
            this.ZENLELIX.UpdateToLatestVersion();
        }

        public DesignGenericFleetSubscription AddGenericFleetSubscription(DesignGenericFleetSubscription newSubscription)
        {
            this.GenericFleetSubscriptions.Add(newSubscription);
            return newSubscription;
        }

        public void RemoveGenericFleetSubscription(DesignGenericFleetSubscription toRemove)
        {
            this.GenericFleetSubscriptions.Remove(toRemove);
        }

        public void InsertIntoWorldSpecification(FactionObjectId designID)
        {
            this.Id = designID;
        }

        /// <summary>
        /// Runs the lookup again only when the name changes or the status was never checked;
        /// otherwise the stored FileFound is kept.
        /// </summary>
        public void UpdateFilenameAndChangeFileFoundStatus(string newFilename)
        {
            bool needsRecheck = this.Filename != newFilename || this.FileFound == FactionDesignFileFoundState.Unchecked;
            if (needsRecheck)
            {
                this.Filename = newFilename;
                this.CalcFileFoundStatus();
            }
        }

        /// <summary>
        /// Branches on FileSource to the matching CLoad existence check, stores the outcome in
        /// FileFound and returns whether it is Found. Workshop and planet-transferred designs are
        /// checked through AutoDownloadFilename, which reads Planet.i, so a planet must be loaded
        /// first.
        /// </summary>
        public bool CalcFileFoundStatus()
        {
            bool isBuiltIn = this.FileSource == FactionDesignFileSource.BuiltIn;
            if (isBuiltIn)
            {
                bool builtInExists = CLoad.DoesBuiltInConstructableExist_Name(this.Filename);
                if (builtInExists)
                {
                    this.FileFound = FactionDesignFileFoundState.Found;
                }
                else
                {
                    this.FileFound = FactionDesignFileFoundState.NotFound;
                }
            }
            else
            {
                bool isPlayerFolder = this.FileSource == FactionDesignFileSource.PlayerFolder;
                if (isPlayerFolder)
                {
                    bool playerFileExists = CLoad.DoesConstructableExist_Name(this.Filename);
                    if (playerFileExists)
                    {
                        this.FileFound = FactionDesignFileFoundState.Found;
                    }
                    else
                    {
                        this.FileFound = FactionDesignFileFoundState.NotFound;
                    }
                }
                else
                {
                    bool isSteamWorkshop = this.FileSource == FactionDesignFileSource.SteamWorkshop;
                    if (isSteamWorkshop)
                    {
                        bool workshopFileExists = CLoad.DoesConstructableExist_NameAndPath(this.AutoDownloadFilename);
                        if (workshopFileExists)
                        {
                            this.FileFound = FactionDesignFileFoundState.Found;
                        }
                        else
                        {
                            this.FileFound = FactionDesignFileFoundState.NotFound;
                        }
                    }
                    else
                    {
                        bool isTransferredWithPlanet = this.FileSource == FactionDesignFileSource.TransferedWithPlanet;
                        if (isTransferredWithPlanet)
                        {
                            bool transferredFileExists = CLoad.DoesConstructableExist_NameAndPath(this.AutoDownloadFilename);
                            if (transferredFileExists)
                            {
                                this.FileFound = FactionDesignFileFoundState.Found;
                            }
                            else
                            {
                                this.FileFound = FactionDesignFileFoundState.NotFound;
                            }
                        }
                    }
                }
            }
            return this.FileFound == FactionDesignFileFoundState.Found;
        }

        /// <summary>
        /// Only records the new id and marks the external status Unchecked; no lookup happens here.
        /// Passing the same id leaves the status as it was.
        /// </summary>
        public void UpdateExternalIdentifierAndChangeExternalFileFoundStatus(string newId)
        {
            bool identifierChanged = this.ExternalSourceIdentifier != newId;
            if (identifierChanged)
            {
                this.ExternalSourceIdentifier = newId;
                this.FileFoundExternal = FactionDesignFileFoundState.Unchecked;
            }
        }

        public float MaterialCostToBuild()
        {
            return this.ResourceCost.Material;
        }

        /// <summary>
        /// Build cost plus what the design carries at spawn. Procured energy is converted to
        /// material at FuelConstants.EnergyPerMaterial, and procured material is added as it is.
        /// </summary>
        public float MaterialCostToBuildPlusInitialResources()
        {
            return this.MaterialCostToBuild() + this.ZENLELIX.EnergyProcurement0to1 * this.ZENLELIX.EnergyCapacity / FuelConstants.EnergyPerMaterial + this.ZENLELIX.MaterialProcurement0to1 * this.ZENLELIX.MaterialCapacity;
        }

        /// <summary>
        /// Material-only counterpart of MaterialCostToBuildPlusInitialResources; the energy share
        /// is not included in m.
        /// </summary>
        public RawAndProcessedResourcePacket ResourceCostToBuildAndSupply()
        {
            float materialCost = this.MaterialCostToBuild();
            RawAndProcessedResourcePacket result = new RawAndProcessedResourcePacket
            {
                m = materialCost + this.ZENLELIX.MaterialProcurement0to1 * this.ZENLELIX.MaterialCapacity
            };
            return result;
        }

        /// <summary>
        /// Counts full storage for both energy and material instead of the procurement fraction.
        /// </summary>
        public float MaterialCostToBuildPlusMAXResources()
        {
            return this.MaterialCostToBuild() + this.ZENLELIX.EnergyCapacity / FuelConstants.EnergyPerMaterial + this.ZENLELIX.MaterialCapacity;
        }

        public RawAndProcessedResourcePacket ResourceCostToBuildAndSupplyMax()
        {
            float materialCost = this.MaterialCostToBuild();
            RawAndProcessedResourcePacket result = new RawAndProcessedResourcePacket
            {
                m = materialCost + this.ZENLELIX.MaterialCapacity
            };
            return result;
        }

        /// <summary>
        /// Built as the current Planet.i planet identifier, a slash, then Filename with the
        /// .blueprint extension.
        /// </summary>
        [JsonIgnore]
        public string AutoDownloadFilename
        {
            get
            {
                return Planet.i.File.Header.PlanetIdentifier + "/" + this.Filename + ".blueprint";
            }
        }

        public string GetFullFilePath()
        {
            return this.GetBlueprintFile().TempGetFilePath();
        }

        /// <summary>
        /// Compares the stored checksum with the file's MD5. When useIt is true the new checksum is
        /// stored after the comparison, so the return value still says whether the file had
        /// matched. A missing file returns false and leaves the stored value alone. The placeholder
        /// is turned off here, so the 404 file is never checksummed.
        /// </summary>
        public bool GetChecksum(bool useIt)
        {
            BlueprintFile blueprintFile = this.GetBlueprintFile(false);
            bool fileMissing = !blueprintFile.Exists;
            bool result;
            if (fileMissing)
            {
                result = false;
            }
            else
            {
                string checksum = blueprintFile.Md5Checksum();
                bool checksumMatched = this.ChecksumOfFile == checksum;
                if (useIt)
                {
                    this.ChecksumOfFile = checksum;
                }
                result = checksumMatched;
            }
            return result;
        }

        /// <summary>
        /// Resolves the file by FileSource in the same way as CalcFileFoundStatus, but through
        /// GameFolders. When allow404 is true, a missing file is swapped for the built-in
        /// 404.blueprint, so callers such as GetFullFilePath get a path even when the design's own
        /// file is gone.
        /// </summary>
        public BlueprintFile GetBlueprintFile(bool allow404 = true)
        {
            BlueprintFile blueprintFile = null;
            bool isBuiltIn = this.FileSource == FactionDesignFileSource.BuiltIn;
            if (isBuiltIn)
            {
                blueprintFile = GameFolders.GetBuiltInBlueprintFolder().GetFile(this.Filename + ".blueprint", false);
            }
            else
            {
                bool isPlayerFolder = this.FileSource == FactionDesignFileSource.PlayerFolder;
                if (isPlayerFolder)
                {
                    blueprintFile = GameFolders.GetPlayerBlueprintFolderOnly().GetFile(this.Filename + ".blueprint", false);
                }
                else
                {
                    bool isSteamWorkshop = this.FileSource == FactionDesignFileSource.SteamWorkshop;
                    if (isSteamWorkshop)
                    {
                        blueprintFile = GameFolders.GetPlayerBlueprintFolderOnly().GetFile(this.AutoDownloadFilename, false);
                    }
                    else
                    {
                        bool isTransferredWithPlanet = this.FileSource == FactionDesignFileSource.TransferedWithPlanet;
                        if (isTransferredWithPlanet)
                        {
                            blueprintFile = GameFolders.GetPlayerBlueprintFolderOnly().GetFile(this.AutoDownloadFilename, false);
                        }
                    }
                }
            }
            bool usePlaceholder = allow404 && !blueprintFile.Exists;
            if (usePlaceholder)
            {
                blueprintFile = GameFolders.GetBuiltInBlueprintFolder().GetFile("404.blueprint", false);
            }
            return blueprintFile;
        }

        public Vector3 GetRandomSpawnPointOffset()
        {
            return SpawnOffsetDelegates.GetDelegate(this.eSpawnDelegate, this.SpawnFirstArg, this.SpawnSecondArg, this.SpawnThirdArg).Invoke().Position;
        }

        /// <summary>
        /// Chooses the yaw sign by the side of x. With an angle of 30, x = 4 gives yaw 30 and x =
        /// -4 gives -30; x exactly 0 takes the negative side.
        /// </summary>
        public Quaternion GetRandomSpawnRotation(Vector3 p)
        {
            bool onPositiveSide = p.x > 0f;
            Quaternion result;
            if (onPositiveSide)
            {
                result = QuaternionExtensions.Euler(0f, this.SpawnBroadsideAngle, 0f);
            }
            else
            {
                result = QuaternionExtensions.Euler(0f, 0f - this.SpawnBroadsideAngle, 0f);
            }
            return result;
        }

        /// <summary>
        /// Returns true when time_hours lies inside the inclusive window and, if a limit is set,
        /// fewer live forces come from this design than the limit. For example, a limit of 2 with 2
        /// live forces gives false.
        /// </summary>
        public bool CheckConstraints(float time_hours)
        {
            bool withinSeenWindow = time_hours >= this.SeenAfter_Hours && time_hours <= this.SeenBefore_Hours;
            bool result;
            if (withinSeenWindow)
            {
                bool hasInstanceLimit = this.MaximumConcurrentInstances > 0;
                if (hasInstanceLimit)
                {
                    int liveInstanceCount = ForceManager.Instance.forces.Count((Force f) => f.Source.DesignId == this.Id);
                    result = (liveInstanceCount < this.MaximumConcurrentInstances);
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Uses the first subscription whose ObjectId matches the fleet spec and weights its chance
        /// by the instance's design difficulty setting. A design with no matching subscription
        /// returns 0.
        /// </summary>
        public float GetChanceForSpec(WorldSpecificationFactionGenericFleet GSpec)
        {
            foreach (DesignGenericFleetSubscription designGenericFleetSubscription in this.GenericFleetSubscriptions)
            {
                bool fleetMatches = designGenericFleetSubscription.Id.ObjectId == GSpec.Id.ObjectId;
                if (fleetMatches)
                {
                    float randomRelativeChanceOfSpawn = designGenericFleetSubscription.RandomRelativeChanceOfSpawn;
                    float spawnChance = SpawnChanceModifier.GetSpawnChance(randomRelativeChanceOfSpawn, 0f, InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeighting);
                    return spawnChance;
                }
            }
            return 0f;
        }

        /// <summary>
        /// TravelRestrictions is saved before CopyFrom and written back after it. The design
        /// therefore keeps its own setting while every other special-info value comes from the
        /// blueprint. The resource cost is calculated with ValueQueryType.SubsAndDrones.
        /// </summary>
        public void HarvestAttributesFromBlueprint(Blueprint BP)
        {
            ForceTravelRestrictions travelRestrictions = this.ZENLELIX.TravelRestrictions;
            this.ZENLELIX.CopyFrom(BP.ZENLELIX.ZENLELIX);
            this.MinimumDimensions = (Vector3i)BP.MinCords;
            this.MaximumDimensions = (Vector3i)BP.MaxCords;
            this.ConstructableType = BP.GetConstructableType();
            this.ResourceCost = BP.CalculateResourceCost(ValueQueryType.SubsAndDrones);
            this.ZENLELIX.TravelRestrictions = travelRestrictions;
            ZenlelixAmmender.RemoveState(this.ZENLELIX);
        }

        /// <summary>
        /// Returns true if any subscription has a chance above zero.
        /// </summary>
        public bool IsInGenericFleet()
        {
            bool result = false;
            foreach (DesignGenericFleetSubscription designGenericFleetSubscription in this.GenericFleetSubscriptions)
            {
                bool hasSpawnChance = designGenericFleetSubscription.RandomRelativeChanceOfSpawn > 0f;
                if (hasSpawnChance)
                {
                    result = true;
                }
            }
            return result;
        }

        public BoundingBox GetBoundingBox(Vector3 pos, Quaternion rot)
        {
            return new BoundingBox(pos, rot, this.MinimumDimensions, this.MaximumDimensions);
        }

        /// <summary>
        /// Copies by a JSON round trip, so only serialized properties carry over; every JsonIgnore
        /// property is computed from them. The copy has the same Id value as the source.
        /// </summary>
        public WorldSpecificationFactionDesign DeepCopy()
        {
            return JsonConvert.DeserializeObject<WorldSpecificationFactionDesign>(JsonConvert.SerializeObject(this));
        }
    }
}
