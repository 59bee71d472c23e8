/*
 * Carries integration-test messages between server and clients, built in pairs. A public sender
 * wraps a ClientOutgoingRpcs or ServerOutgoingRpcs call in an RpcRequest and hands it to
 * InstantComs. The matching underscore-prefixed handler passes the received values on to the
 * shared Runner._testManager. _KickOffTest is the exception: it starts a test on a newly built
 * Runner.
 */
using SeltaVel.Core.Networking;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Examples.IntegrationTests;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
    public static class IntegrationTestSync
    {
        #region RPC send Wrappers
        public static void KickOffTestOnOthers(string testName,int step)
        {
            // The lambda captures testName and step; the NetworkView reaches it as n only when the
            // request is run.
            InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.KickOffTestOnOthers(n, testName, step)));
            
        }
        #endregion
        #region RPC Handling Functions

        public static void _KickOffTest(string testName, int step)
        {
            // The author stamp from the progression module supplies the readable creator name,
            // which goes to the new Runner together with the unique user id from the options.
            CreatorDetails main = ProfileManager.Instance.GetModule<MProgression_Ftd>().GetAuthorStamp();
            Runner n = new Runner(OmnipresentOptionsManager.Instance.Options.UniqueUserId,main.CreatorReadableName);
            // Each kick-off builds a fresh Runner, while the other handlers go through the static
            // Runner._testManager.
            n.CallToKickOffTest(testName, step);
        }
        #endregion
        public static void ClientSaysEndTest(string failText)
        {
            InstantComs.GetSingleton().SendRpc(new RpcRequest(r => ClientOutgoingRpcs.ClientSaysEndTest(r, failText)));
        }

        public static void _ClientSaysEndTest(string failText)
        {
            Runner._testManager.ClientSaysEndTest(failText);
        }

        public static void ServerSaysEndTest(string failText)
        {
            InstantComs.GetSingleton().SendRpc(new RpcRequest(r => ServerOutgoingRpcs.ServerSaysEndTest(r, failText)));
        }

        public static void _ServerSaysEndTest(string failText)
        {
            Runner._testManager.ServerSaysEndTest(failText);
        }

        public static void ClientSaysMoveOn(int stepJustCompleted)
        {
            InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ClientOutgoingRpcs.ClientSaysMoveOn(n, stepJustCompleted)));
        }

        public static void _ClientSaysMoveOn(int stepJustCompleted)
        {
            Runner._testManager.ClientSaysMoveOn(stepJustCompleted);
        }

        public static void ServerSaysMoveOn(int stepJustCompleted)
        {
            InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.ServerSaysMoveOn(n, stepJustCompleted)));
        }

        public static void _ServerSaysMoveOn(int stepJustCompleted)
        {
            Runner._testManager.ServerSaysMoveOn(stepJustCompleted);
        }

        public static void ServerSendsData(int i, byte[] data)
        {
            // The data id travels with the bytes, so the receiving _ServerSendsData can tell one
            // payload from another.
            InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.ServerSendsData(n, i, data)));
        }

        public static void _ServerSendsData(int dataId, byte[] data)
        {
            Runner._testManager.ServerSendsData(dataId, data);
        }
    }
}
