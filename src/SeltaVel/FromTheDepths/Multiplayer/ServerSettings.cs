/*
 * Holds one complete set of Unity legacy networking endpoints: the master server, the NAT
 * facilitator, the connection tester and the proxy. Apply writes all eight values onto the static
 * MasterServer and Network settings at once. The values are fixed at construction, so one instance
 * always applies the same configuration.
 */
using UnityEngine;

namespace SeltaVel.FromTheDepths.Multiplayer
{
    public class ServerSettings
    {
        public ServerSettings(string ipAddress, int port, string natFacilitatorIp, int natFacilitatorPort, string connectionTesterIP, int connectionTesterPort, string proxyIp, int proxyPort)
        {
            _ip = ipAddress;
            _port = port;
            _facilitatorIp = natFacilitatorIp;
            _facilitatorPort = natFacilitatorPort;
            _connectionTesterIp = connectionTesterIP;
            _connectionTesterPort = connectionTesterPort;
            _proxyIp = proxyIp;
            _proxyPort = proxyPort;
        }

        /// <summary>
        /// Each call overwrites process-wide static settings, which affects every connection made
        /// afterwards. Applying a different instance replaces all eight values again.
        /// </summary>
        public void Apply()
        {
            MasterServer.ipAddress = _ip;
            MasterServer.port = _port;
            Network.natFacilitatorIP = _facilitatorIp;
            Network.natFacilitatorPort = _facilitatorPort;
            Network.connectionTesterIP = _connectionTesterIp;
            Network.connectionTesterPort = _connectionTesterPort;
            Network.proxyIP = _proxyIp;
            Network.proxyPort = _proxyPort;
        }

        private readonly string _ip;

        private readonly int _port;

        private readonly string _facilitatorIp;

        private readonly int _facilitatorPort;

        private readonly string _connectionTesterIp;

        private readonly int _connectionTesterPort;

        private readonly string _proxyIp;

        private readonly int _proxyPort;
    }
}
