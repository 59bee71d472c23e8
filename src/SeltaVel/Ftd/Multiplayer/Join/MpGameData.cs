/*
 * Holds one master-server listing for the join screen. The constructor splits the host's comment
 * into eleven fields whose positions match the argument order HostMenu passes to
 * MultiplayerCommentsCoder. It then searches the local planet folders for the advertised planet
 * and starts a ping to the host's first address. Most properties read straight through to the
 * underlying HostData, so they reflect whatever the listing reported.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Join {
    public class MpGameData {
        public static ILocFile _locFile;

        public readonly string Comment;

        public readonly HostData HostData;

        public readonly string HostDisplayName;

        public readonly string PlanetGuid;

        public readonly string PlanetVersionGuid;

        public readonly string PlanetName;

        public readonly string MapName;

        static MpGameData() {
            MpGameData._locFile = Loc.GetFile("Multiplayer_GameData");
        }

        public string PlanetString {
            get {
                return MpGameData._locFile.Format("String_Version", "{0} ({1} version {2})", this.PlanetName, this.PlanetGuid, this.PlanetVersionGuid);
            }
        }

        public int ClientLimit {
            get {
                // Excludes the host, so a limit of 4 leaves 3 client slots.
                return this.PlayerLimit - 1;
            }
        }

        public string ConnectedPlayersString {
            get {
                // A limit of 1 shows the started text; otherwise it shows a count, for example 2
                // of 4 as "[2/4]".
                return this.PlayerLimit == 1 ? MpGameData._locFile.Get("String_GameStarted", "Game Started") : string.Format("[{0}/{1}]", this.ConnectedPlayers, this.PlayerLimit);
            }
        }

        public bool Full {
            get {
                return this.ConnectedPlayers >= this.PlayerLimit;
            }
        }

        public bool UseNat {
            get {
                return this.HostData.useNat;
            }
        }

        public int ConnectedClients {
            get {
                return this.ConnectedPlayers - 1;
            }
        }

        public int ConnectedPlayers {
            get {
                return this.HostData.connectedPlayers;
            }
        }

        public bool PasswordProtected {
            get {
                return this.HostData.passwordProtected;
            }
        }

        public string[] Ip {
            get {
                return this.HostData.ip;
            }
        }

        public int Port {
            get {
                return this.HostData.port;
            }
        }

        public int PlayerLimit {
            get {
                return this.HostData.playerLimit;
            }
        }

        public string GameName {
            get {
                return this.HostData.gameName;
            }
        }

        public bool HasPlanet {
            get {
                // Casting to object forces a plain reference check, bypassing any overloaded
                // equality operator on PlanetFile.
                return null != (object)this.PlanetFile;
            }
        }

        public bool HasOutOfDataPlanet {
            get {
                // True only when no exact version was found but a planet with the same identifier
                // exists locally.
                return !HasPlanet && null != (object)this._outOfDataPlanetFile;
            }
        }

        public string PingTime {
            get {
                return Ping.isDone ? string.Concat(Ping.time, MpGameData._locFile.Get("String_Millisecond", "ms")) : MpGameData._locFile.Get("String_Waiting", "Waiting for ping");
            }
        }

        private PlanetFile _outOfDataPlanetFile = null;

        public PlanetFile PlanetFile = null;

        public ObjectId MapId = null;

        public bool UsesGpuOcean = false;

        private Ping Ping = null;

        public MpGameData(HostData hostData) {
            this.HostData = hostData;
            string[] array = MultiplayerCommentsCoder.UnmergeStrings(this.HostData.comment);
            this.Comment = Field(array, 0);
            this.HostDisplayName = Field(array, 1);
            this.PlanetName = Field(array, 2);
            this.PlanetGuid = Field(array, 3);
            this.PlanetVersionGuid = Field(array, 4);
            this.MapName = Field(array, 5);
            // A missing or non-numeric map id becomes 0, and a missing ocean flag reads as CPU.
            this.MapId = new ObjectId(IntField(array, 6, 0));
            this.UsesGpuOcean = IntField(array, 7, 0) == 1;
            this.ProxyIp = Field(array, 8);
            // Defaults to -1 so listings without proxy data count as not using a proxy.
            this.ProxyPort = IntField(array, 9, -1);
            this.ProxyGuid = Field(array, 10);
            PlanetFolder combinedPlanetFolder = GameFolders.GetCombinedPlanetFolder();
            Search(combinedPlanetFolder);
            // Pings only the first listed address.
            this.Ping = new Ping(this.HostData.ip[0]);
        }

        private static string Field(string[] fields, int index) {
            // Returns an empty string for a null array, an index past the end or a null entry, so
            // shorter comments simply yield blank fields.
            return fields != null && index < fields.Length && fields[index] != null ? fields[index] : "";
        }

        private static int IntField(string[] fields, int index, int fallback) {
            int value;
            // For example, "8080" gives 8080, while "" or "abc" give the fallback.
            return int.TryParse(Field(fields, index), out value) ? value : fallback;
        }

        public int ProxyPort {
            get;
            set;
        }

        public string ProxyIp {
            get;
            set;
        }
        public bool IsUsingProxy {
            // Needs a non-negative port plus either an address or a guid; port -1 reports no proxy
            // even if an address is present.
            get => ProxyPort >= 0 && (!string.IsNullOrEmpty(ProxyIp) || !string.IsNullOrEmpty(ProxyGuid));
        }

        public string IpString {
            get => Strings.CommaSeparate(Ip, s => s);
        }

        public string ProxyGuid {
            get;
            set;
        }
        /// <summary>
        /// Walks depth-first: each folder's files are checked before its subfolders. The first file
        /// matching both the planet and version identifiers ends the whole search with true. A file
        /// matching only the planet identifier is remembered as the out-of-date candidate, and
        /// later such files replace it.
        /// </summary>
        public bool Search(PlanetFolder rootFolder) {
            foreach (PlanetFile planetFile in rootFolder.GetFiles()) {
                if (planetFile.Header.PlanetIdentifier == this.PlanetGuid) {
                    if (planetFile.Header.VersionIdentifier == this.PlanetVersionGuid) {
                        this.PlanetFile = planetFile;
                        return true;
                    }
                    this._outOfDataPlanetFile = planetFile;
                }
            }

            foreach (PlanetFolder rootFolder2 in rootFolder.GetFolders().Cast<PlanetFolder>()) {
                if (Search(rootFolder2)) {
                    return true;
                }
            }
            return false;
        }
    }
}
