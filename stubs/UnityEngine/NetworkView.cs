// Stand-in for the engine's NetworkView, written from its callers: the legacy network has one local peer and no
// connections, so an RPC runs here when this peer is among its receivers and goes nowhere else.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class NetworkView : Behaviour
	{
		private static readonly Dictionary<NetworkViewID, NetworkView> s_Views = new Dictionary<NetworkViewID, NetworkView>();
		private NetworkViewID m_ViewID = NetworkViewID.unassigned;

		public NetworkViewID viewID
		{
			get { return m_ViewID; }
			set
			{
				if (s_Views.ContainsKey(m_ViewID) && s_Views[m_ViewID] == this)
				{
					s_Views.Remove(m_ViewID);
				}
				m_ViewID = value;
				if (value != NetworkViewID.unassigned)
				{
					s_Views[value] = this;
				}
			}
		}

		/// <summary>
		/// Nothing reads observed, stateSynchronization or group here, so no state is ever
		/// serialised or sent, unlike the engine, which synchronises the observed component.
		/// </summary>
		public Component observed { get; set; }

		public NetworkStateSynchronization stateSynchronization { get; set; } = NetworkStateSynchronization.ReliableDeltaCompressed;

		public int group { get; set; }

		public bool isMine
		{
			// Always true here, where the engine says true only for views that the local player
			// owns.
			get { return true; }
		}

		public NetworkPlayer owner
		{
			get { return Network.player; }
		}

		public static NetworkView Find(NetworkViewID viewID)
		{
			NetworkView view;
			return s_Views.TryGetValue(viewID, out view) && view != null ? view : null;
		}

		public bool SetScope(NetworkPlayer player, bool relevancy)
		{
			return true;
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
			if (here)
			{
				Invoke(name, args);
			}
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (target == Network.player)
			{
				Invoke(name, args);
			}
		}

		private void Invoke(string name, object[] args)
		{
			if (args == null)
			{
				args = new object[0];
			}
			NetworkMessageInfo info = new NetworkMessageInfo(Network.player, Network.time, this);
			foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
			{
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || !m.IsDefined(typeof(RPC), true))
						{
							continue;
						}
						ParameterInfo[] ps = m.GetParameters();
						object[] callArgs = args;
						if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo))
						{
							callArgs = new object[args.Length + 1];
							Array.Copy(args, callArgs, args.Length);
							callArgs[args.Length] = info;
						}
						else if (ps.Length != args.Length)
						{
							continue;
						}
						try
						{
							m.Invoke(mb, callArgs);
						}
						catch (TargetInvocationException e)
						{
							Debug.LogException(e.InnerException ?? e);
						}
						return;
					}
				}
			}
			Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
		}

		internal override void EngineDestroyNow()
		{
			if (s_Views.ContainsKey(m_ViewID) && s_Views[m_ViewID] == this)
			{
				s_Views.Remove(m_ViewID);
			}
			base.EngineDestroyNow();
		}
	}
}
