/*
 * Spawns launcher grenades locally and, when running as server, gives each one a newly allocated
 * network view ID and tells other peers to spawn a matching copy through Client_CreateGrenade with
 * the same ammo type, pose, velocity and ID. The static instance set in Awake is the one whose
 * NetworkView carries that RPC.
 */
namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
    using Avatar.Items;
    using SeltaVel.Core;
    using DamageLogging;
    using System;
    using UnityEngine;

    public class GrenadeManager : MonoBehaviour
    {
        private NetworkView _netView;
        public static GrenadeManager me;

        public static GrenadeManager GetSingleton() => 
            me;

        public void Awake()
        {
            if (me == null)
            {
                me = this;
                this._netView = base.gameObject.GetComponent<NetworkView>();
            }
        }

        public void CreateGrenade(int ammoType, Vector3 p, Quaternion r, IDamageLogger gunner, Vector3 playerVelocity, float launchVelocity)
        {
            LauncherGrenade grendate = R_Avatars.GetGrendate(ammoType, p, r);
            Rigidbody body = grendate.GetComponent<Rigidbody>();
            // Launch direction is the rotation's forward axis; for example, an identity rotation,
            // launchVelocity 20 and playerVelocity (0,0,5) give a velocity of (0,0,25).
            Vector3 velocity = (r * Vector3.forward) * launchVelocity;
            velocity += playerVelocity;
            body.velocity = velocity;
            body.angularVelocity = new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f));
            grendate.SetGunner(gunner);
            if (Net.IsServer)
            {
                NetworkViewID aid = Network.AllocateViewID();
                grendate.GetComponent<NetworkView>().viewID = aid;
                // The velocity sent already includes the player's motion, so receivers assign it
                // directly.
                this._netView.RPC("Client_CreateGrenade", RPCMode.Others, new object[] { ammoType, p, r, body.velocity, aid });
            }
        }

        [RPC]
        public void Client_CreateGrenade(int ammoType, Vector3 p, Quaternion r, Vector3 v, NetworkViewID NVID)
        {
            LauncherGrenade grendate = R_Avatars.GetGrendate(ammoType, p, r);
            Rigidbody body = grendate.GetComponent<Rigidbody>();
            body.velocity = v;
            grendate.GetComponent<NetworkView>().viewID = NVID;
        }
    }
}
