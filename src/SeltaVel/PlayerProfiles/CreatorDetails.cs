/*
 * Records who authored a vehicle and checks ownership with a hash. A stamp is either built by the
 * constructor, already valid and owned by the local player, or loaded from JSON. IsMine is not
 * stored, so after loading, Authenticate must be called with the local player's id to restore
 * ownership when the saved HashV1 matches. The three Describe methods turn Valid and IsMine into
 * long, short and bracketed localised text.
 */
using System;
using System.Runtime.Serialization;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;

namespace SeltaVel.PlayerProfiles
{
    [Serializable]
    public class CreatorDetails
    {
        /// <summary>
        /// Shared by every instance and loaded once by the static constructor before first use.
        /// </summary>
        public static ILocFile _locFile;

        static CreatorDetails()
        {
            _locFile = Loc.GetFile("PlayerProfiles_CreatorDetails");
        }

        /// <summary>
        /// Runs before each serialisation, so the saved hash covers CreatorId, ObjectId and
        /// ForeignBlocks as they are at save time rather than when the stamp was made.
        /// </summary>
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            HashV1 = CalcHashV1(CreatorId);
        }

        public bool Valid { get; set; } = false;

        public int ForeignBlocks { get; set; } = 0;

        public Guid CreatorId { get; set; } = System.Guid.Empty;

        public Guid ObjectId { get; set; } = System.Guid.Empty;

        public string CreatorReadableName { get; set; } = "";

        public string HashV1 { get; set; } = "empty";

        [JsonIgnore]
        public bool IsMine { get; set; } = false;

        public CreatorDetails()
        {
        }

        public CreatorDetails(Guid creator, Guid objectId, string creatorReadableName)
        {
            CreatorId = creator;
            // An empty object id is replaced with a new one, so every stamp built here gets a
            // distinct ObjectId.
            if (objectId == Guid.Empty)
            {
                objectId = Guid.NewGuid();
            }

            ObjectId = objectId;
            CreatorReadableName = creatorReadableName;
            HashV1 = CalcHashV1(CreatorId);
            IsMine = true;
            Valid = true;
        }

        /// <summary>
        /// Hashes the given creator id together with this stamp's ObjectId, a fixed text and
        /// ForeignBlocks, so a change to either field also changes the result.
        /// </summary>
        public string CalcHashV1(Guid theCreatorIdToHash)
        {
            return md5functions.Md5Sum(string.Format("{0} {1} HASH_SALT_PLACEHOLDER {2}", theCreatorIdToHash, ObjectId,
                ForeignBlocks.ToString()));
        }

        /// <summary>
        /// Passes only when ourCreatorId gives the same hash as the one stored at the last save. On
        /// a mismatch nothing changes.
        /// </summary>
        public void Authenticate(Guid ourCreatorId, string creatorReadableName)
        {
            if (HashV1 == CalcHashV1(ourCreatorId))
            {
                CreatorReadableName = creatorReadableName;
                IsMine = true;
            }
        }

        public string Describe()
        {
            if (!Valid)
            {
                return _locFile.Get("Return_NoAuthorDetailsLogged", "No author details logged for this vehicle- it was created before authoring details were added to the game, sorry.");
            }

            if (IsMine)
            {
                return _locFile.Format("Return_ThisVehicleIsYours", "This vehicle is yours. Your stamp includes the name {0} (which is editable in the character sheet menu). Your unique ID is {1} and this vehicle's ID is {2}. {3} blocks from other author's prefabs have been placed on this vehicle so far.",
                    CreatorReadableName, CreatorId, ObjectId, ForeignBlocks);
            }

            return _locFile.Format("Return_ThisVehicleWasMadeBySomeoneElse", "This vehicle was made by someone else. Their authoring name is {0} and unique ID is {1}. This vehicle's unique ID is {2} and it has {3} blocks from other author's prefabs on it.",
                CreatorReadableName, CreatorId, ObjectId, ForeignBlocks);
        }

        public string DescribeQuick()
        {
            if (!Valid)
            {
                return _locFile.Get("Return_NoAuthor", "No author (pre v2.5.2)");
            }

            return IsMine
                ? _locFile.Format("Return_Yours", "Yours. {0} from other author's prefabs.", ForeignBlocks)
                : _locFile.Format("Return_NotYours", "Not yours- author {0}.", CreatorReadableName);
        }

        public string DescribeSuperQuick()
        {
            if (!Valid)
            {
                return _locFile.Get("Return_NoAuthor2", "[No author]");
            }

            return IsMine ? _locFile.Get("Return_Yours2", "[yours]") : _locFile.Get("Return_ReallyNotYours", "<color=red>[NOT YOURS]</color>");
        }

        /// <summary>
        /// A valid copy keeps the creator, name and ownership, but ForeignBlocks restarts at 0 and
        /// HashV1 stays at its default until the next serialisation. An invalid stamp copies to a
        /// fresh invalid one.
        /// </summary>
        public CreatorDetails Copy()
        {
            if (Valid)
            {
                return new CreatorDetails
                {
                    CreatorId = CreatorId,
                    CreatorReadableName = CreatorReadableName,
                    ObjectId = ObjectId,
                    ForeignBlocks = 0,
                    Valid = true,
                    IsMine = IsMine
                };
            }

            return new CreatorDetails();
        }
    }
}
