using System.Net;

namespace SeltaVel.FromTheDepths.Multiplayer
{
    /// <summary>
    /// Points Unity networking at the game's own servers once per instance.
    /// </summary>
    public class MasterServerSetup
    {
        public void Setup()
        {
            if (!_serverConfigured)
            {
                // Unity's defaults are captured before they are overwritten; no proxy is given,
                // shown as an empty address and port -1.
                _unityDefaultServer = new ServerSettings(UnityEngine.MasterServer.ipAddress, UnityEngine.MasterServer.port, UnityEngine.Network.natFacilitatorIP, UnityEngine.Network.natFacilitatorPort, UnityEngine.Network.connectionTesterIP, UnityEngine.Network.connectionTesterPort, "", -1);
                // DNS lookups block and throw on failure; only the first address of each lookup is
                // used.
                IPHostEntry serverHostEntry = Dns.GetHostEntry(ServerHost);
                string serverAddress = serverHostEntry.AddressList[0].ToString();
                IPHostEntry proxyHostEntry = Dns.GetHostEntry(ProxyHost);
                string proxyAddress = proxyHostEntry.AddressList[0].ToString();
                _ourServer = new ServerSettings(serverAddress, 23466, serverAddress, 50005, serverAddress, 10737, proxyAddress, 10746);
                _ourServer.Apply();
                // Set only after Apply succeeds, so a failed lookup lets a later call try again.
                _serverConfigured = true;
            }
        }

        /// <summary>
        /// The host names of the game's master server and of its proxy; the start's --master-server setting points
        /// both at another machine (this one, for a run without the game's servers).
        /// </summary>
        public static string ServerHost = "multiplayer-server.game.example";

        public static string ProxyHost = "multiplayer-proxy-test.game.example";

        private ServerSettings _unityDefaultServer;

        private ServerSettings _ourServer;

        private bool _serverConfigured;
    }
}
