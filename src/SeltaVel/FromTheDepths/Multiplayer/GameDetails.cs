/*
 * Holds the settings for one hosted multiplayer game: its name, comments, player limit, optional
 * password, team selection mode and the instance to play. The instance can be passed in directly,
 * or resolved from an id by FindThisInstance. That lookup tries the planet's multiplayer
 * instances, then its campaign instances, and for small unmatched ids builds a fresh adventure
 * through Common_GenerateANewAdventure. The derived properties all read through Instance.
 * InstanceId falls back to -1 and InstanceHeaderName to null when no instance is set, but
 * BaseMaterialAllowance needs one.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.FromTheDepths.Multiplayer
{
    public class GameDetails
    {
        public string Name { get; set; }

        public string Comments { get; set; }

        public int PlayerLimit { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// A null password and an empty password both count as having no password.
        /// </summary>
        public bool HasPassword => !string.IsNullOrEmpty(Password);

        public InstanceSpecification Instance { get; set; }

        /// <summary>
        /// Reads -1 while Instance is null, otherwise the numeric id from the instance header.
        /// </summary>
        public int InstanceId => ((Instance != null) ? new int?(Instance.Header.Id.Id) : null) ?? -1;

        public string InstanceHeaderName => Instance?.Header.Name.ScrapableEnglish;

        /// <summary>
        /// Requires Instance to be set. Example: a resource point allowance of 1000 with a modifier
        /// of 1.5 gives 1500.
        /// </summary>
        public float BaseMaterialAllowance => Instance.Header.CommonSettings.ResourcePointAllowance * MaterialAllowanceModifier;

        public enumTeamSelectionMode TeamSelectionMode { get; set; } = default(enumTeamSelectionMode);

        /// <summary>
        /// Starts at 1, so the allowance equals the instance's resource points until the modifier
        /// is changed.
        /// </summary>
        public float MaterialAllowanceModifier { get; set; } = 1f;

        /// <summary>
        /// Only reached through chaining from the password constructor, which then fills in the
        /// remaining properties.
        /// </summary>
        private GameDetails(string name, string comment, int playerLimit)
        {
            Name = name;
            Comments = comment;
            PlayerLimit = playerLimit;
        }

        /// <summary>
        /// The bool returned by FindThisInstance is dropped here, so when the lookup fails Instance
        /// stays null and InstanceId reads -1.
        /// </summary>
        public GameDetails(string name, string comment, int playerLimit, ObjectId instanceId, string mapName)
        {
            Name = name;
            Comments = comment;
            PlayerLimit = playerLimit;
            FindThisInstance(instanceId, mapName);
        }

        public GameDetails(string name, string comment, int playerLimit, string password, enumTeamSelectionMode teamMode, InstanceSpecification instance)
            : this(name, comment, playerLimit)
        {
            Password = password;
            Instance = instance;
            TeamSelectionMode = teamMode;
        }

        /// <summary>
        /// Leaves every property at its default; with no Instance set, InstanceId reads -1.
        /// </summary>
        public GameDetails()
        {
        }

        /// <summary>
        /// On success sets Instance and returns true; on failure leaves Instance as it was and
        /// returns false. A stored instance goes through DeepCopy and then PostLoadInitiate with
        /// New before it is used.
        /// </summary>
        public bool FindThisInstance(ObjectId instanceId, string specialMapCode)
        {
            InstanceSpecification instanceSpecification = Planet.i.GetInstancesByType(InstanceType.Multiplayer).GetInstance(instanceId)?.DeepCopy().PostLoadInitiate(Planet.i, PostLoadInitiateType.New);
            if (instanceSpecification == null)
            {
                instanceSpecification = Planet.i.GetInstancesByType(InstanceType.Campaign).GetInstance(instanceId)?.DeepCopy().PostLoadInitiate(Planet.i, PostLoadInitiateType.New);
            }
            // Only ids below 40 with no stored match fall through to generating a new adventure;
            // larger unmatched ids return false.
            if (instanceSpecification == null && instanceId.Id < 40)
            {
                // The display name is taken from the raw map code before
                // Common_GenerateANewAdventure turns that code into a guid.
                instanceSpecification = Common_GenerateANewAdventure(AdventureNaming.GetTheNameFromTheFullString(specialMapCode), specialMapCode);
                global::SeltaVel.Core.Logger.AdvLogger.LogEvent("We've determined its a new adventure we are on", global::SeltaVel.Core.Logger.LogOptions.None);
            }
            if (instanceSpecification != null)
            {
                Instance = instanceSpecification;
                return true;
            }
            return false;
        }

        public InstanceSpecification Common_GenerateANewAdventure(string chosenName, string specialMapCode)
        {
            // Replaces the map code with the string form of its guid, so the name generator
            // further down receives the guid text rather than the raw code.
            AdventureNaming.SpecialMapCodeToGuidString(specialMapCode, out var guid);
            specialMapCode = guid.ToString();
            InstanceSpecification instanceSpecification = new InstanceSpecification();
            // Steps run in a fixed order: create a blank instance, set its reference frame to the
            // planet's default world position, initialise it as new, then turn it into an
            // adventure in an unused slot.
            instanceSpecification.GenerateBlankInstance(Planet.i);
            instanceSpecification.Header.CommonSettings.ReferenceFrame = Planet.i.File.Header.DefaultWorldPosition;
            instanceSpecification.PostLoadInitiate(Planet.i, PostLoadInitiateType.New);
            NewAdventureStuff.AdjustInstanceToBeANewAdventure(instanceSpecification, AdventureNaming.AdventureNameGenerator(chosenName, specialMapCode), NewAdventureStuff.GetUnusedAdventureSlot().Slot);
            return instanceSpecification;
        }
    }
}
