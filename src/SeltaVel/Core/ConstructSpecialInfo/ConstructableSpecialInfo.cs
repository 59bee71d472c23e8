/*
 * Holds a construct's summary figures (weapon and engine power, speeds, stored resources and
 * capacities, repair, damage and settings) in one float array, with typed properties that read and
 * write fixed slots and clamp values on the way. New data is either filled with -1 or copied from
 * a given array. Deserialised data is first resized by UpdateLength. In the copy and deserialise
 * paths, UpdateToLatestVersion then migrates older data step by step and stamps VERSION. The
 * "WithDamage" properties scale stored values by (1 - ExtraDamage), and output-type values also by
 * StateOfRepair. The resource helpers combine these damaged capacities with procurement shares to
 * give built and spare amounts.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Core.JsonPlus.Converters;

namespace SeltaVel.Core.ConstructSpecialInfo
{
    using System.Runtime.Serialization;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
    using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
    using SeltaVel.Ftd.Constructs.Modules.Main.Power;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// All state lives in the single float array ZENLELIX, and it is the only member not marked
    /// JsonIgnore, so it is all that gets serialised. Each property reads and writes one slot,
    /// indexed by enumConstructableSpecialInfo. A slot holding -1 means "not set". The getters map
    /// that value to a per-property default: 0 for most, 1 for StateOfRepair, 1000 for AliveVolume
    /// and false for the flags.
    /// </summary>
    [Serializable]
    public class ConstructableSpecialInfo : ISpecialInfo, IDataVector<float>
    {
        /// <summary>
        /// Every property below indexes this array by its enumConstructableSpecialInfo slot.
        /// Assigning it directly skips UpdateLength and migration, so a shorter array makes reads
        /// of higher slots throw IndexOutOfRangeException.
        /// </summary>
        public float[] ZENLELIX { get; set; }

        /// <summary>
        /// Slot count given to every fresh or resized array. Any slot read through a property must
        /// be below this number, or a freshly made array is too short for it. It is a mutable
        /// static, so a change affects every instance created afterwards.
        /// </summary>
        [JsonIgnore]
		public static int NominalLength = 80;

        /// <summary>
        /// Target of UpdateToLatestVersion. A new migration step needs this raised and a matching
        /// "VERSION &lt; n" block added before the final stamp.
        /// </summary>
        [JsonIgnore]
		public static int LatestVersion = 12;

        /// <summary>
        /// Leaves every slot, VERSION included, at -1 and does not migrate. The RepairMode getter
        /// therefore throws on such an instance until UpdateToLatestVersion has run.
        /// </summary>
        public ConstructableSpecialInfo()
        {
            ZENLELIX = new float[NominalLength];
            for ( int i = 0; i < NominalLength; i++ )
                ZENLELIX[i] = -1f;
        }

        /// <summary>
        /// Goes through CopyFrom, so the result is always migrated to LatestVersion.
        /// </summary>
        public ConstructableSpecialInfo(float[] v)
        {
            CopyFrom(v);
        }

        /// <summary>
        /// Builds a new array rather than keeping v, so migration writes never touch the caller's
        /// array.
        /// </summary>
        public void CopyFrom(float[] v)
        {
            // A null source gives the same all -1 array as the default constructor, but migrated.
            if ( v == null )
            {
                ZENLELIX = new float[NominalLength];
                for ( int i = 0; i < NominalLength; i++ )
                    ZENLELIX[i] = -1f;
                UpdateToLatestVersion();
                return;
            }

            // The length is the larger of the two, so a longer source keeps its extra slots here,
            // unlike UpdateLength, which cuts them off. For a 50-slot v: slots 0-49 are copied and
            // 50-79 set to -1. For a 90-slot v: all 90 are copied and the fill loop below does not
            // run.
            ZENLELIX = new float[Mathf.Max( v.Length, NominalLength )];
            for ( int i = 0; i < v.Length; i++ )
                ZENLELIX[i] = v[i];

            for ( int i = v.Length; i < NominalLength; i++ )
                ZENLELIX[i] = -1f;

            // Copied data older than LatestVersion gets its missing slots filled with the defaults
            // the migration blocks write.
            UpdateToLatestVersion();
        }

        /// <summary>
        /// Resizes ZENLELIX to exactly NominalLength, keeping existing values and filling new slots with
        /// -1. A longer array is cut down, dropping its extra slots. A null ZENLELIX becomes all -1.
        /// </summary>
        public void UpdateLength()
        {
            // i is the current length, or 0 for null, which also keeps d from being read when
            // there is no old array.
            int i;
            float[] d = null;
            if ( ZENLELIX == null )
            {
                i = 0;
            }
            else
            {
                i = ZENLELIX.Length;
                d = ZENLELIX;
            }

            // When the length already matches, the same array instance is kept untouched.
            if ( NominalLength != i )
            {
                ZENLELIX = new float[NominalLength];
                for ( int j = 0; j < NominalLength; j++ )
                {
                    if ( j < i )
                        ZENLELIX[j] = d[j];
                    else
                        ZENLELIX[j] = -1f;
                }
            }
        }

        /// <summary>
        /// Returns true only when a migration ran. Each block runs when VERSION is below its
        /// number, so fresh data (VERSION -1) runs all of them in order, while version 5 data runs
        /// blocks 6 to 12 only.
        /// </summary>
        public bool UpdateToLatestVersion()
        {
            if ( VERSION < LatestVersion )
            {
                if ( VERSION < 1 )
                {
                    // Written through the setter, which stores the slot without the version check
                    // the RepairMode getter makes.
                    RepairMode = RepairMode.Repairing;
                }
                if ( VERSION < 2 )
                {
                    ExtraDamage = 0f;
                }
  
                if ( VERSION < 3 )
                {
	                DumpPickupOnOff = true;
                }
                
                if ( VERSION < 4 )
                {
	                FuelProductionOnOff = true;
                }

                if ( VERSION < 5 )
                {
                }

                if ( VERSION < 6 )
                {
                    // Charge factors go through LimitToZeroAndOne; priorities are stored as whole
                    // numbers through MakeInt.
                    FuelEngineBatteryChargeFactor = 0.1f;
                    SteamEngineBatteryChargeFactor = 0.1f;
                    SteamTurbineBatteryChargeFactor = 1f;

                    FuelEnginePriority = 1;
                    ElectricEnginePriority = 1;
                    SteamEnginePriority = 1;

                    // EnergyCapacity reads 0 while its slot is still -1, so data without a
                    // capacity gets a supply cap of 0.
                    MaximumElectricEngineBatterySupply = EnergyCapacity;

                    // TopSpeed is accepted by the SpeedSetting setter whatever CruiseSpeed holds.
                    // The following CruiseSpeed = -1 would also force TopSpeed through its own
                    // setter.
                    SpeedSetting = SpeedSetting.TopSpeed;
                    CruiseSpeed = -1;

                    MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets = 0f;
                    PowerPerStepUsedToAchieveCruiseSpeed = 0f;
                    FuelPerStepUsedToAchieveCruiseSpeed = 0f;
                }

                if ( VERSION < 7 )
                {
	                // Scales the stored enum value by ten before the setter passes it through
	                // Clamping.Clamp0100. A stored 5 becomes 50, matching the 0-100 reading used
	                // by MaterialProcurement0to1.
	                MaterialProcurement = (ResourceProcurement) ((int) MaterialProcurement * 10);
	                EnergyProcurement = (ResourceProcurement) ((int) EnergyProcurement * 10);
                }

                if ( VERSION < 8 )
                {
	                // Folds the OilDrills slot, read floored at 0, into ResourceGatherers. With 3
	                // gatherers and 2 drills the result is 5; an unset drill slot (-1) adds 0.
	                ResourceGatherers += LimitToZero( enumConstructableSpecialInfo.OilDrills );
                }

                if ( VERSION < 9 )
                {
                    // An unset SupplyGroup slot would otherwise cast to (SupplyType)(-1), since
                    // that getter does no clamping.
                    SupplyType = SupplyType.User;
                    SupplyChainIndex = 0;
                }

                if ( VERSION < 10 )
                {
	                MaterialsAsAmmoPerMinute = 0f;
	                MaterialsAsFuelPerMinute = 0f;
                }

                if ( VERSION < 11 )
                {
	                // Zeroes the per-weapon power slots so they read 0 instead of relying on the
	                // -1 floor.
	                ApsPower = 0f;
	                CramPower = 0f;
	                LaserPower = 0f;
	                MissilePower = 0f;
	                PacPower = 0f;
	                SimpleCannonPower = 0f;
	                SimpleLaserPower = 0f;

	                MeleePower = 0f;
	                ArmorCostPercent = 0f;
                }

                if ( VERSION < 12 )
                {
	                CjeGeneratorPowerOutput = 0f;
	                CjeGeneratorPowerOutputEfficiency = 0f;

	                CjeGeneratorEnergyOutput = 0f;
	                CjeGeneratorEnergyOutputEfficiency = 0f;

	                // Unlike the other Cje slots, the charge factor and priority default to 1, as
	                // the steam turbine and engine priorities do in block 6.
	                CjeGeneratorBatteryChargeFactor = 1f;
	                CjeGeneratorPriority = 1;
                }

                // Written last, so every block above sees the original VERSION. A later call with
                // the same data returns false and changes nothing.
                VERSION = LatestVersion;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs after Json.NET fills ZENLELIX. The length is fixed first so that the migration's writes
        /// land inside the array.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized( StreamingContext context )
        {
            UpdateLength();
            UpdateToLatestVersion();
        }

        /// <summary>
        /// Same two steps for callers that fill the array through IDataVector.Data instead of
        /// Json.NET's callback.
        /// </summary>
        void IDataVector<float>.OnDeserialized()
        {
            UpdateLength();
            UpdateToLatestVersion();
        }

        public string StateOfRepairString()
        {
            // With StateOfRepair 0.8 and ExtraDamage 0.25, the product is 0.6, so 60 goes to
            // Rounding.R0 before the percent sign is appended.
            return Rounding.R0( ( StateOfRepairAccountingForExtraDamage*100 ) ) + "%";
        }

        [JsonIgnore]
        public float ApsPower
        {
            // These LimitToZero pairs read -1 (unset) as 0, store negative writes as 0 and ignore
            // NaN writes, keeping the previous value.
            get => LimitToZero(enumConstructableSpecialInfo.ApsPower);
            set => LimitToZero( enumConstructableSpecialInfo.ApsPower, value );
        }
        [JsonIgnore]
        public float CramPower
        {
            get => LimitToZero(enumConstructableSpecialInfo.CramPower);
            set => LimitToZero( enumConstructableSpecialInfo.CramPower, value );
        }
        [JsonIgnore]
        public float LaserPower
        {
            get => LimitToZero(enumConstructableSpecialInfo.LaserPower);
            set => LimitToZero( enumConstructableSpecialInfo.LaserPower, value );
        }
        [JsonIgnore]
        public float MissilePower
        {
            get => LimitToZero(enumConstructableSpecialInfo.MissilePower);
            set => LimitToZero( enumConstructableSpecialInfo.MissilePower, value );
        }
        [JsonIgnore]
        public float PacPower
        {
            get => LimitToZero(enumConstructableSpecialInfo.PacPower);
            set => LimitToZero( enumConstructableSpecialInfo.PacPower, value );
        }
        [JsonIgnore]
        public float SimpleCannonPower
        {
            get => LimitToZero(enumConstructableSpecialInfo.SimpleCannonPower);
            set => LimitToZero(enumConstructableSpecialInfo.SimpleCannonPower, value );
        }
        [JsonIgnore]
        public float SimpleLaserPower
        {
            get => LimitToZero(enumConstructableSpecialInfo.SimpleLaserPower);
            set => LimitToZero(enumConstructableSpecialInfo.SimpleLaserPower, value );
        }
        [JsonIgnore]
        public float MeleePower
        {
            get => LimitToZero(enumConstructableSpecialInfo.MeleePower);
            set => LimitToZero(enumConstructableSpecialInfo.MeleePower, value );
        }
        [JsonIgnore]
        public float ArmorCostPercent
        {
            get => LimitToZero(enumConstructableSpecialInfo.ArmorCostPercent);
            set => LimitToZero(enumConstructableSpecialInfo.ArmorCostPercent, value );
        }
        [JsonIgnore]
        public float MaterialsAsAmmoPerMinute
        {
            get => LimitToZero(enumConstructableSpecialInfo.MaterialsAsAmmoPerMinute);
            set => LimitToZero(enumConstructableSpecialInfo.MaterialsAsAmmoPerMinute, value);
        }
        [JsonIgnore]
        public float MaterialsAsFuelPerMinute
        {
            get => LimitToZero(enumConstructableSpecialInfo.MaterialsAsFuelPerMinute);
            set => LimitToZero(enumConstructableSpecialInfo.MaterialsAsFuelPerMinute, value);
        }
        [JsonIgnore]
        public int VERSION
        {
            // Raw slot, no clamping, so unset data reads -1. The int cast truncates any fractional
            // value.
            get { return (int) ZENLELIX[(int) enumConstructableSpecialInfo.VERSION]; } set { ZENLELIX[(int) enumConstructableSpecialInfo.VERSION] = value; } 
        }
        [JsonIgnore]
        public float MaxAltitude
        {
            get => LimitToZero(enumConstructableSpecialInfo.MaxAltitude);
            set => LimitToZero(enumConstructableSpecialInfo.MaxAltitude, value);
        }
        [JsonIgnore]
        public float TopSpeed
        {
            get => LimitToZero(enumConstructableSpecialInfo.TopSpeed);
            set => LimitToZero(enumConstructableSpecialInfo.TopSpeed, value);
        }
        [JsonIgnore]
        public float CruiseSpeed
        {
            // Returned raw, not floored, because a negative value is how "no cruise speed" is
            // kept; CruiseSpeedValid tests for it.
            get => ZENLELIX[(int)enumConstructableSpecialInfo.CruiseSpeed];
            set
            {
                if ( float.IsNaN( value ) )
                {
                    return;
                }

                ZENLELIX[(int)enumConstructableSpecialInfo.CruiseSpeed] = value;
                // Any negative write forces TopSpeed, so through the setters SpeedSetting does not
                // stay on a cruise setting with an invalid cruise speed.
                if ( value < 0 )
                {
                    SpeedSetting = SpeedSetting.TopSpeed;
                }
            }
        }
        
        [JsonIgnore]
        public float SpeedSettingSpeed => SpeedSetting == SpeedSetting.TopSpeed ? TopSpeed : CruiseSpeed;
        [JsonIgnore]
        public float RepairOther
        {
            get => LimitToZero(enumConstructableSpecialInfo.RepairOther);
            set => LimitToZero(enumConstructableSpecialInfo.RepairOther, value);
        }
        /// <summary>
        /// Scaled by ExtraDamage only, not StateOfRepair: 10 with ExtraDamage 0.3 gives 7.
        /// </summary>
        [JsonIgnore]
        public float RepairOtherWithDamage => RepairOther * ( 1 - ExtraDamage );
        [JsonIgnore]
        public float RepairSelf
        {
            get => LimitToZero(enumConstructableSpecialInfo.RepairSelf);
            set =>  LimitToZero(enumConstructableSpecialInfo.RepairSelf, value);
        }
        [JsonIgnore]
        public float RepairSelfWithDamage => RepairSelf * ( 1 - ExtraDamage );

		[JsonIgnore]
	    public float ResourceGatherers
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.ResourceGatherers );
		    set => LimitToZero( enumConstructableSpecialInfo.ResourceGatherers, value );
	    }

		[JsonIgnore]
		public float ResourceGatherersWithDamage
	    {
		    get => ResourceGatherers * ( 1 - ExtraDamage );
	    }

		[JsonIgnore]
	    public float HarvestingCapacity
	    {
		    // Same value as ResourceGatherers; the WithDamage form below follows
		    // ResourceGatherersWithDamage the same way.
		    get => ResourceGatherers;
	    }

		[JsonIgnore]
	    public float HarvestingCapacityWithDamage
	    {
		    get => ResourceGatherersWithDamage;
	    }

		[JsonIgnore]
        public float AverageMaterialToSteamPower
        {
            get => LimitToZero(enumConstructableSpecialInfo.AverageMaterialToSteamPower);
            set => LimitToZero(enumConstructableSpecialInfo.AverageMaterialToSteamPower, value);
        }
        [JsonIgnore]
        public float SteamPower
        {
            get => LimitToZero(enumConstructableSpecialInfo.SteamPower);
            set =>  LimitToZero(enumConstructableSpecialInfo.SteamPower, value);
        }
        [JsonIgnore]
        public float SteamPowerWithDamage => SteamPower * ( 1 - ExtraDamage ) * StateOfRepair;
        [JsonIgnore]
        public float SteamTurbinePower
        {
            get => LimitToZero(enumConstructableSpecialInfo.SteamTurbinePower);
            set => LimitToZero(enumConstructableSpecialInfo.SteamTurbinePower, value);
        }
        [JsonIgnore]
        public float SteamTurbinePowerWithDamage => SteamTurbinePower * ( 1 - ExtraDamage ) * StateOfRepair;
        [JsonIgnore]
        public SupplyType SupplyType
        {
            // Raw int cast both ways, with no range check; migration block 9 gives older data a
            // defined value.
            get { return (SupplyType) (int) ZENLELIX[(int) enumConstructableSpecialInfo.SupplyGroup]; } set { ZENLELIX[(int)enumConstructableSpecialInfo.SupplyGroup] = (int) value; }
        }
        [JsonIgnore]
        public float EnginePower
        {
            get => LimitToZero(enumConstructableSpecialInfo.EnginePower);
            set => LimitToZero(enumConstructableSpecialInfo.EnginePower, value);
        }

        public float EnginePowerWithDamage => EnginePower * ( 1 - ExtraDamage ) * StateOfRepair;

        [JsonIgnore]
        public float EngineFuelBurnPerPower
        {
            get => LimitToZero(enumConstructableSpecialInfo.EngineFuelBurnPerPower);
            set => LimitToZero(enumConstructableSpecialInfo.EngineFuelBurnPerPower, value);
        }
        [JsonIgnore]
        public float FuelEngineEfficiency
        {
            // Reciprocal of the burn rate: a burn of 0.25 reads as 4. An unset or zero burn reads
            // as positive infinity, since float division by zero does not throw.
            get => 1f / EngineFuelBurnPerPower;
            set => EngineFuelBurnPerPower = 1f / value;
        }
        [JsonIgnore]
        public float Antennas
        {
            get => LimitToZero(enumConstructableSpecialInfo.Antennas);
            set => LimitToZero(enumConstructableSpecialInfo.Antennas, value);
        }
        [JsonIgnore]
        public float BlueprintSpawner
        {
            get => LimitToZero(enumConstructableSpecialInfo.BlueprintSpawner);
            set => LimitToZero(enumConstructableSpecialInfo.BlueprintSpawner, value);
        }
        [JsonIgnore]
        public float SpawnBeacon
        {
			get => LimitToZero(enumConstructableSpecialInfo.SpawnBeacon);
            set => LimitToZero(enumConstructableSpecialInfo.SpawnBeacon, value);
        }
        [JsonIgnore]
        public float Teleporter
        {
            get => LimitToZero(enumConstructableSpecialInfo.Teleporter);
            set => LimitToZero(enumConstructableSpecialInfo.Teleporter, value);
        }
        [JsonIgnore]
        public float Material
        {
            // Stored in the Natural slot, not a slot named Material.
            get => LimitToZero(enumConstructableSpecialInfo.Natural);
            set => LimitToZero(enumConstructableSpecialInfo.Natural, value);
        }

        /// <summary>
        /// Only material and energy are handled; any other enumResourceType throws
        /// ArgumentException, as in the other resource switches below.
        /// </summary>
        public float GetResourceAmount( enumResourceType resourceType )
        {
	        switch ( resourceType )
	        {
				case enumResourceType.material:
					return Material;
				case enumResourceType.energy:
					return Energy;
				default:
					throw new ArgumentException( "Invalid resource type" );
	        }
        }

        [JsonIgnore]
        public float TotalFirepower
        {
            get => LimitToZero(enumConstructableSpecialInfo.TotalFirepower);
            set => LimitToZero(enumConstructableSpecialInfo.TotalFirepower, value);
        }
        [JsonIgnore]
        public float TotalFirepowerWithDamage => TotalFirepower * ( 1 - ExtraDamage ) * StateOfRepair;
        [JsonIgnore]
        public RepairMode RepairMode
        {
            get
            {
                // Guards against data that never went through UpdateToLatestVersion, whose slot
                // may still hold -1.
                if ( VERSION >= 1 )
                {
                    return ( RepairMode ) ( int ) ZENLELIX[(int) enumConstructableSpecialInfo.RepairMode];

                }
                throw new Exception( "Version not updated" );
            }
            set { ZENLELIX[(int)enumConstructableSpecialInfo.RepairMode] = (int) value; }
        }
        [JsonIgnore]
        public bool FuelProductionOnOff
        {
            // Stored as 1 or 0 through MakeBool, so an unset slot (-1) reads false.
            get => MakeBool(enumConstructableSpecialInfo.FuelProductionOnOff);
            set => MakeBool(enumConstructableSpecialInfo.FuelProductionOnOff, value);
        }
        [JsonIgnore]
        public float ExtraDamage
        {
            // Read and written through Clamping.Clamp01, so the (1 - ExtraDamage) factors used
            // throughout stay within 0 to 1.
            get => LimitToZeroAndOne(enumConstructableSpecialInfo.ExtraDamage);
            set => LimitToZeroAndOne(enumConstructableSpecialInfo.ExtraDamage, value);
        }

        [JsonIgnore]
        public float StateOfRepair
        {
            get
            {
                float d = ZENLELIX[(int)enumConstructableSpecialInfo.StateOfRepair];
                if ( d < 0 )
                    return 1f; // Because some blocks don't get a state of repair.
                return Mathf.Clamp01( d );
            }

            // The setter only floors at 0. The getter's Clamp01 caps the reading, so storing 1.5
            // reads back as 1.
            set => LimitToZero(enumConstructableSpecialInfo.StateOfRepair, value);
        }

        [JsonIgnore]
        public float StateOfRepairAccountingForExtraDamage => StateOfRepair * ( 1 - ExtraDamage );

        /// <summary>
        /// The true argument makes any use of this property a compile error; the slot itself
        /// remains in the array.
        /// </summary>
        [JsonIgnore, Obsolete("QUAL_DamageAndAccuracyUnderFire no longer used", true )]
        public float QUAL_DamageAndAccuracyUnderFire
        {
            get { return ZENLELIX[(int)enumConstructableSpecialInfo.QUAL_DamageAndAccuracyUnderFire]; }
            set { ZENLELIX[(int)enumConstructableSpecialInfo.QUAL_DamageAndAccuracyUnderFire] = value; }
        }

        [JsonIgnore]
        public float AntennaHeight
        {
            get => LimitToZero(enumConstructableSpecialInfo.AntennaHeight);
            set => LimitToZero(enumConstructableSpecialInfo.AntennaHeight, value);
        }

        [JsonIgnore]
        public float  MaterialCapacity
        {
            get => LimitToZero(enumConstructableSpecialInfo.MaterialCapacity);
            set => LimitToZero(enumConstructableSpecialInfo.MaterialCapacity, value);
        }
        [JsonIgnore]
        public float MaterialCapacityWithDamage => MaterialCapacity * ( 1 - ExtraDamage );

        [JsonIgnore]
        public float HeartStones
        {
            get => LimitToZero(enumConstructableSpecialInfo.HeartStones);
            set => LimitToZero(enumConstructableSpecialInfo.HeartStones, value);
        }
        [JsonIgnore]
        public float Mass
        {
            get => LimitToZero(enumConstructableSpecialInfo.Mass);
            set => LimitToZero(enumConstructableSpecialInfo.Mass, value);
        }
        [JsonIgnore]
        public int SupplyChainIndex
        {
            // Floored at 0, so an unset slot (-1) reads as chain 0. Writes are truncated to whole
            // numbers by MakeInt.
            get { return Math.Max( 0, MakeInt(enumConstructableSpecialInfo.SupplyChainIndex) ); }

            set
            {
				MakeInt( enumConstructableSpecialInfo.SupplyChainIndex, value );
			}
        }

        [JsonIgnore]
        public ResourceProcurement MaterialProcurement
        {
            // The setter stores the enum's int value clamped by Clamping.Clamp0100; the getter
            // casts the raw slot back without clamping.
            get { return (ResourceProcurement) (int) ZENLELIX[(int) enumConstructableSpecialInfo.MaterialProcurement]; } set { ZENLELIX[(int)enumConstructableSpecialInfo.MaterialProcurement] = Clamping.Clamp0100((int) value); }
        }
        /// <summary>
        /// Returns a number in 0-100; changing this value requires
        /// a conversion to the appropriate enum.
        /// </summary>
        [JsonIgnore]
        public int MaterialProcurement0To100
        {
	        get { return (int) ZENLELIX[(int) enumConstructableSpecialInfo.MaterialProcurement]; } set { ZENLELIX[(int)enumConstructableSpecialInfo.MaterialProcurement] = Clamping.Clamp0100(value); }
        }

        [JsonIgnore]
        public float MaterialProcurement0to1 => Mathf.Clamp01( (int) MaterialProcurement / 100f );

		
		public float GetResourceProcurement0to1( enumResourceType resourceType )
		{
			switch ( resourceType )
			{
				case enumResourceType.material:
					return MaterialProcurement0to1;
				case enumResourceType.energy:
					return EnergyProcurement0to1;
				default:
					throw new ArgumentException( "Invalid resource type" );
			}
		}

        /// <summary>Fills the material and energy stores to their (damaged) capacity.</summary>
        public void SetResourceFull()
        {
            Material = MaterialCapacityWithDamage;
            Energy = EnergyCapacityWithDamage;
        }

        /// <summary>
        /// Sets the stores to what the construct carries as built: its procurement share of each
        /// (damaged) capacity.
        /// </summary>
        public void SetToBuiltResources()
        {
            Material = GetResourceProcurementAmount( enumResourceType.material );
            Energy = GetResourceProcurementAmount( enumResourceType.energy );
        }

	    public float GetResourceProcurementAmount( enumResourceType resourceType )
        {
	        // Example: material capacity 200 with ExtraDamage 0.25 gives 150, and procurement 40
	        // gives 0.4, so the amount is 60.
	        return GetCapacityWithDamage( resourceType ) * GetResourceProcurement0to1( resourceType );
	    }

		[JsonIgnore]
        public float SpareMaterial => Material - ( MaterialCapacityWithDamage * MaterialProcurement0to1 );

		[JsonIgnore]
        public float SpareEnergy => Energy - ( EnergyCapacityWithDamage * EnergyProcurement0to1 );

		public float GetSpareResource( enumResourceType resourceType )
        {
            switch ( resourceType )
			{
				case enumResourceType.material:
					return SpareMaterial;
				case enumResourceType.energy:
					return SpareEnergy;
				default:
					throw new ArgumentException( "Invalid resource type" );
			}
        }

        public float GetCapacityWithDamage( enumResourceType resourceType )
        {
            switch ( resourceType )
			{
				case enumResourceType.material:
					return MaterialCapacityWithDamage;
				case enumResourceType.energy:
					return EnergyCapacityWithDamage;
				default:
					throw new ArgumentException( "Invalid resource type" );
			}
        }

		/// <summary>
		/// Returns the maximum capacity of the hypothetical cargo container for a resource type after accounting for damage.
		/// </summary>
        public float GetCargoCapcity( enumResourceType resourceType )
		{
			switch ( resourceType )
			{
				case enumResourceType.material:
					return MaterialCapacityWithDamage;
				case enumResourceType.energy:
					return EnergyCapacityWithDamage;
				default:
					throw new ArgumentException( "Invalid resource type" );
			}
		}

        [JsonIgnore]
        public float EnergyProcurement0to1 => Mathf.Clamp01( (int) EnergyProcurement / 100f );

	    [JsonIgnore]
		public float FuelEngineBatteryChargeFactor
	    {
		    // Each charge factor is held in 0 to 1 on both read and write; NaN writes are ignored.
		    get => LimitToZeroAndOne(enumConstructableSpecialInfo.FuelEngineBatteryChargeFactor);
		    set => LimitToZeroAndOne(enumConstructableSpecialInfo.FuelEngineBatteryChargeFactor, value);
	    }
		[JsonIgnore]
	    public float SteamEngineBatteryChargeFactor
	    {
		    get => LimitToZeroAndOne(enumConstructableSpecialInfo.SteamEngineBatteryChargeFactor);
		    set => LimitToZeroAndOne(enumConstructableSpecialInfo.SteamEngineBatteryChargeFactor, value);
	    }
		[JsonIgnore]
	    public float SteamTurbineBatteryChargeFactor
	    {
		    get => LimitToZeroAndOne(enumConstructableSpecialInfo.SteamTurbineBatteryChargeFactor);
		    set => LimitToZeroAndOne(enumConstructableSpecialInfo.SteamTurbineBatteryChargeFactor, value);
	    }
		[JsonIgnore]
	    public int FuelEnginePriority
	    {
		    // Priorities are truncated to whole numbers on write and read, so 2.7 stores 2.
		    get => MakeInt( enumConstructableSpecialInfo.FuelEnginePriority );
		    set => MakeInt( enumConstructableSpecialInfo.FuelEnginePriority, value );
	    }

		[JsonIgnore]
	    public int SteamEnginePriority
	    {
		    get => MakeInt( enumConstructableSpecialInfo.SteamEnginePriority );
		    set => MakeInt( enumConstructableSpecialInfo.SteamEnginePriority, value );
	    }

		[JsonIgnore]
	    public int ElectricEnginePriority
	    {
		    get => MakeInt( enumConstructableSpecialInfo.ElectricEnginePriority );
		    set => MakeInt( enumConstructableSpecialInfo.ElectricEnginePriority, value );
	    }
		[JsonIgnore]
	    public float MaximumElectricEngineBatterySupply
	    {
		    get => LimitToZero(enumConstructableSpecialInfo.MaximumElectricEngineBatterySupply);
		    set => LimitToZero(enumConstructableSpecialInfo.MaximumElectricEngineBatterySupply, value);
	    }
		[JsonIgnore]
	    public float MaximumElectricEngineBatterySupplyWithDamage => MaximumElectricEngineBatterySupply * (1f-ExtraDamage)*StateOfRepair;
	    [JsonIgnore]
	    public SpeedSetting SpeedSetting
	    {
		    get { return (SpeedSetting) (int) ZENLELIX[(int) enumConstructableSpecialInfo.SpeedSetting]; }
		    set
		    {
				// A cruise setting is dropped silently while CruiseSpeed is negative, so
				// CruiseSpeed has to be set to a valid value before selecting cruise.
				if ( CruiseSpeed >= 0 || value == SpeedSetting.TopSpeed )
					ZENLELIX[(int)enumConstructableSpecialInfo.SpeedSetting] = (int) value;
		    }
	    }

	    private int MakeInt( enumConstructableSpecialInfo slot )
	    {
		   // Truncates the stored float toward zero.
		   return (int) ZENLELIX[( int ) slot];
	    }
		private void MakeInt( enumConstructableSpecialInfo slot, float value )
        {
            // Truncates before storing, so the slot only ever holds whole numbers from this path.
            ZENLELIX[(int) slot] = (int) value;
        }
        [JsonIgnore]
        public bool DumpPickupOnOff
        {
			get => MakeBool(enumConstructableSpecialInfo.DumpPickupOnOff);
            set => MakeBool(enumConstructableSpecialInfo.DumpPickupOnOff, value);
        }

		/// <summary>
		/// The enum overloads only convert the slot to its index and forward to the int versions
		/// below.
		/// </summary>
		public float LimitToZero(enumConstructableSpecialInfo index)
		{
			return LimitToZero( (int) index );
		}

		public void LimitToZero(enumConstructableSpecialInfo index, float value)
		{
			LimitToZero( (int) index, value );
		}

        public float LimitToZero(int index)
        {
            // Floors the reading at 0, which turns the -1 "unset" marker into 0.
            return Math.Max(0, ZENLELIX[index]);
        }

        public void LimitToZero(int index, float value)
        {
            // A NaN write leaves the previous value in place instead of storing NaN.
            if (float.IsNaN(value))
                return;
            ZENLELIX[index] = Mathf.Max(0, value);
        }

        public float LimitToZeroAndOne(enumConstructableSpecialInfo index)
		{
			return LimitToZeroAndOne( (int) index );
		}

		public void LimitToZeroAndOne(enumConstructableSpecialInfo index, float value)
		{
			LimitToZeroAndOne( (int) index, value );
		}

        public float LimitToZeroAndOne(int index)
        {
            // Clamped by Clamping.Clamp01 on read as well, so raw data outside the range still
            // reads within it.
            return Clamping.Clamp01( ZENLELIX[index] );
        }

        public void LimitToZeroAndOne(int index, float value)
        {
            if (float.IsNaN(value))
                return;
            ZENLELIX[index] = Clamping.Clamp01( value );
        }

        public void MakeBool(enumConstructableSpecialInfo index, bool b)
        {
			ZENLELIX[(int) index] = b ? 1 : 0;
        }

        public bool MakeBool(enumConstructableSpecialInfo index)
        {
			// The 0.5 threshold makes -1 and 0 read false and 1 read true.
			return ZENLELIX[(int) index] >= 0.5f;
        }

	    [JsonIgnore]
	    public float CommodityProductionPerSecond
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.CommodityProductionPerSecond );
		    set => LimitToZero( enumConstructableSpecialInfo.CommodityProductionPerSecond, value );
	    }
	    [JsonIgnore]
	    public float CommodityProductionPerSecondWithDamage => CommodityProductionPerSecond * ( 1 - ExtraDamage ) * this.StateOfRepair;

	    [JsonIgnore]
	    public float CommodityProductionEfficiency
	    {
		    get => LimitToZeroAndOne( enumConstructableSpecialInfo.CommodityProductionEfficiency );
		    set => LimitToZeroAndOne( enumConstructableSpecialInfo.CommodityProductionEfficiency, value );
	    }

	    [JsonIgnore]
	    public float PowerPerStepUsedToAchieveTopSpeed
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.PowerPerStepUsedToAchieveTopSpeed );
		    set => LimitToZero( enumConstructableSpecialInfo.PowerPerStepUsedToAchieveTopSpeed, value );
	    }

	    [JsonIgnore]
	    public float PowerPerStepUsedToAchieveCruiseSpeed
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.PowerPerStepUsedToAchieveCruiseSpeed );
		    set => LimitToZero( enumConstructableSpecialInfo.PowerPerStepUsedToAchieveCruiseSpeed, value );
	    }

	    [JsonIgnore]
	    public float PowerPerStepUsedToAchieveSpeedSetting => SpeedSetting == SpeedSetting.TopSpeed ? PowerPerStepUsedToAchieveTopSpeed : PowerPerStepUsedToAchieveCruiseSpeed;

	    [JsonIgnore]
	    public float FuelPerStepUsedToAchieveTopSpeed
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.FuelPerStepUsedToAchieveTopSpeed );
		    set => LimitToZero( enumConstructableSpecialInfo.FuelPerStepUsedToAchieveTopSpeed, value );
	    }
	    [JsonIgnore]
	    public float FuelPerSecondUsedToAchieveTopSpeed
	    {
		    // Per-step value times 40: 0.5 per step reads as 20, and the setter divides back, so
		    // writing 20 stores 0.5.
		    get => FuelPerStepUsedToAchieveTopSpeed * 40;
		    set => FuelPerStepUsedToAchieveTopSpeed = value / 40;
	    }

	    [JsonIgnore]
	    public float FuelPerStepUsedToAchieveCruiseSpeed
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.FuelPerStepUsedToAchieveCruiseSpeed );
		    set => LimitToZero( enumConstructableSpecialInfo.FuelPerStepUsedToAchieveCruiseSpeed, value );
	    }
	    [JsonIgnore]
	    public float FuelPerSecondUsedToAchieveCruiseSpeed
	    {
		    get => FuelPerStepUsedToAchieveCruiseSpeed * 40;
		    set => FuelPerStepUsedToAchieveCruiseSpeed = value / 40;
	    }

	    [JsonIgnore]
	    public float FuelPerSecondUsedToAchieveSpeedSetting => SpeedSetting == SpeedSetting.TopSpeed ? FuelPerSecondUsedToAchieveTopSpeed : FuelPerSecondUsedToAchieveCruiseSpeed;

	    [JsonIgnore]
	    public float MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets );
		    set => LimitToZero( enumConstructableSpecialInfo.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets, value );
	    }

	    [JsonIgnore]
	    public float MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets );
		    set => LimitToZero( enumConstructableSpecialInfo.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets, value );
	    }

	    [JsonIgnore]
	    public float MaterialPerSecondUsedToAchieveSpeedSettingWithSteamPropellersAndJets => SpeedSetting == SpeedSetting.TopSpeed ? MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets : MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets;
	    [JsonIgnore]
	    public float Energy
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.Energy );
		    set => LimitToZero( enumConstructableSpecialInfo.Energy, value );
	    }
	    [JsonIgnore]
	    public float EnergyCapacity
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.EnergyCapacity );
		    set => LimitToZero( enumConstructableSpecialInfo.EnergyCapacity, value );
	    }
	    [JsonIgnore]
	    public float EnergyCapacityWithDamage => EnergyCapacity * ( 1 - ExtraDamage );

		[JsonIgnore]
	    public ResourceProcurement EnergyProcurement
	    {
		    get { return ( ResourceProcurement ) ( int ) ZENLELIX[(int) enumConstructableSpecialInfo.EnergyProcurement]; }
		    set { ZENLELIX[(int) enumConstructableSpecialInfo.EnergyProcurement] = Clamping.Clamp0100( ( int ) value ); }
	    }

	    /// <summary>
	    /// Returns a number in 0-100; changing this value requires
	    /// a conversion to the appropriate enum.
	    /// </summary>
	    [JsonIgnore]
	    public int EnergyProcurement0To100
	    {
		    get { return ( int ) ZENLELIX[(int) enumConstructableSpecialInfo.EnergyProcurement]; }
		    set { ZENLELIX[(int) enumConstructableSpecialInfo.EnergyProcurement] = Clamping.Clamp0100( value ); }
	    }

	    [JsonIgnore]
	    public ForceTravelRestrictions TravelRestrictions
	    {
		    // Floored at 0 before the cast, so an unset slot reads as (ForceTravelRestrictions)0
		    // rather than -1.
		    get { return (ForceTravelRestrictions)(int)Mathf.Max(0, ZENLELIX[(int) enumConstructableSpecialInfo.TravelRestrictions]); }
		    set { ZENLELIX[(int) enumConstructableSpecialInfo.TravelRestrictions] = (int) value; }
	    }

	    [JsonIgnore]
	    public float AliveVolume
	    {
		    get
		    {
			    float v = ZENLELIX[(int) enumConstructableSpecialInfo.AliveVolume];
			    // Exact comparison with -1, so only the fill value is replaced; the setter floors
			    // any other write at 0.
			    return v == -1 ? 1000 : v;
		    }
		    set => LimitToZero( enumConstructableSpecialInfo.AliveVolume, value );
	    }
	    [JsonIgnore]
	    public float RTGVolume
	    {
		    get => LimitToZero( enumConstructableSpecialInfo.RTGVolume );
		    set => LimitToZero( enumConstructableSpecialInfo.RTGVolume, value );
	    }
	    [JsonIgnore]
	    public float RTGVolumeWithDamage => RTGVolume * ( 1 - ExtraDamage );

	    [JsonIgnore]
	    public float RtgProductionPerSecondWithDamage => ConstructablePowerManager._baseEnergyPerVolumeOfRtgPerSecond * RTGVolumeWithDamage;

		[JsonIgnore]
	    public float MaterialFraction => MaterialCapacity > 0f ? Material / MaterialCapacity : 0f;

	    float[] IDataVector<float>.Data
	    {
		    // Hands out the live array itself; a replacement set here is neither resized nor
		    // migrated until IDataVector's OnDeserialized runs.
		    get => ZENLELIX;
		    set => ZENLELIX = value;
	    }

	    [JsonIgnore]
	    public float ElectricPower => EnergyCapacity == 0 ? 0 : MaximumElectricEngineBatterySupply * ElectricEngine._accessibleFraction * 40f * Clamping.Clamp01( Energy / EnergyCapacity );

		[JsonIgnore]
	    public float ElectricPowerWithDamage => ElectricPower * ( 1 - ExtraDamage );

	    [JsonIgnore]
	    public bool CruiseSpeedValid => CruiseSpeed >= 0;

	    [JsonIgnore]
	    public float EffectiveHealthPerMaterial
	    {
		    // Stored in the EffectiveHealthPerMaterialCost slot.
		    get => LimitToZero( enumConstructableSpecialInfo.EffectiveHealthPerMaterialCost );
		    set => LimitToZero( enumConstructableSpecialInfo.EffectiveHealthPerMaterialCost, value );
	    }
	    
	    [JsonIgnore]
        public float CjeGeneratorPowerOutput
        {
            // The Cje output and efficiency values are only floored at 0, not capped; the charge
            // factor below is held in 0 to 1.
            get => LimitToZero( enumConstructableSpecialInfo.CjeGeneratorPowerOutput );
            set => LimitToZero( enumConstructableSpecialInfo.CjeGeneratorPowerOutput, value );
        }
        [JsonIgnore]
        public float CjeGeneratorPowerOutputWithDamage => CjeGeneratorPowerOutput * (1 - ExtraDamage) * StateOfRepair;
        [JsonIgnore]
        public float CjeGeneratorPowerOutputEfficiency
        {
            get => LimitToZero( enumConstructableSpecialInfo.CjeGeneratorPowerOutputEfficiency );
            set => LimitToZero( enumConstructableSpecialInfo.CjeGeneratorPowerOutputEfficiency, value );
        }
        [JsonIgnore]
        public float CjeGeneratorEnergyOutput
        {
            get => LimitToZero( enumConstructableSpecialInfo.CjeGeneratorEnergyOutput );
            set => LimitToZero( enumConstructableSpecialInfo.CjeGeneratorEnergyOutput, value );
        }
        [JsonIgnore]
        public float CjeGeneratorEnergyOutputWithDamage => CjeGeneratorEnergyOutput * (1 - ExtraDamage) * StateOfRepair;
        [JsonIgnore]
        public float CjeGeneratorEnergyOutputEfficiency
        {
            get => LimitToZero( enumConstructableSpecialInfo.CjeGeneratorEnergyOutputEfficiency );
            set => LimitToZero( enumConstructableSpecialInfo.CjeGeneratorEnergyOutputEfficiency, value );
        }
        [JsonIgnore]
        public float CjeGeneratorBatteryChargeFactor
        {
            get => LimitToZeroAndOne( enumConstructableSpecialInfo.CjeGeneratorBatteryChargeFactor );
            set => LimitToZeroAndOne( enumConstructableSpecialInfo.CjeGeneratorBatteryChargeFactor, value );
        }
        [JsonIgnore]
        public int CjeGeneratorPriority
        {
            get => MakeInt( enumConstructableSpecialInfo.CjeGeneratorPriority );
            set => MakeInt( enumConstructableSpecialInfo.CjeGeneratorPriority, value );
        }
    }
}
