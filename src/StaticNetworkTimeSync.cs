/*
 * Keeps a shared network clock in the static time field, with clients shifted by an offset taken
 * from the server. A client asks the server for its time at startup and every 5 seconds after
 * that. The server answers the sender with its own Network.time. The client keeps the gap as
 * deltaTime, and Update adds it on each frame.
 */
using SeltaVel.Core;
using UnityEngine;

public class StaticNetworkTimeSync : MonoBehaviour
{
	public static double time;

	public static float deltaTime;

	public bool displayToGUI;

	private NetworkView netView;

	public void Awake()
	{
		netView = GetComponent<NetworkView>();
		if (Net.IsClient)
		{
			netView.RPC("RPCServerSyncDeltaTime", RPCMode.Server);
			InvokeRepeating("CheckOffsets", 1f, 5f);
		}
		else
		{
			time = Network.time;
		}
	}

	public void CheckOffsets()
	{
		netView.RPC("RPCServerSyncDeltaTime", RPCMode.Server);
	}

	public void Update()
	{
		if (Net.IsServer)
		{
			time = Network.time;
		}
		else
		{
			// The offset is zero until the first reply arrives, so early client frames use plain
			// Network.time.
			time = Network.time + (double)deltaTime;
		}
	}

	[RPC]
	public void RPCServerSyncDeltaTime(NetworkMessageInfo info)
	{
		netView.RPC("RPCClientSetDeltaSync", info.sender, (float)Network.time);
	}

	[RPC]
	public void RPCClientSetDeltaSync(float newTime, NetworkMessageInfo info)
	{
		// The current time terms cancel, so this reduces to the server time minus the message
		// timestamp. For example, 100.0 minus 99.8 gives an offset of 0.2.
		deltaTime = (float)((double)newTime + (Network.time - info.timestamp) - Network.time);
	}

	public void OnGUI()
	{
		if (displayToGUI)
		{
			GUI.Label(new Rect(300f, 300f, 300f, 30f), "Time: " + (Network.time + (double)deltaTime).ToString() + " after offset of: " + deltaTime.ToString());
		}
	}
}
