// Replacement for the framework's AutoSyncroniserProto (sends the changed values of registered prototype systems), written from its callers.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes.Implementations
{
	/// <summary>
	/// Watches registered prototype systems; a system that changed is taken by PushLocalChanges and its values are
	/// sent by RunTheSync as (tag, position, values as JSON) through the given RPC.
	/// </summary>
	public class AutoSyncroniserProto : IAutoSyncProto
	{
		class Entry
		{
			public PrototypeSystem System;
			public Vector3i LocalPosition;
			public uint Tag;
			public Action<ChangeResponseType> OnChange;
		}

		readonly Dictionary<PrototypeSystem, Entry> _entries = new Dictionary<PrototypeSystem, Entry>();
		readonly HashSet<Entry> _changed = new HashSet<Entry>();
		readonly List<Entry> _toSend = new List<Entry>();
		readonly object _sync = new object();

		public void Register(PrototypeSystem system, Vector3i localPosition, uint tag)
		{
			if (system == null)
			{
				return;
			}
			lock (_sync)
			{
				Unregister(system);
				Entry entry = new Entry { System = system, LocalPosition = localPosition, Tag = tag };
				entry.OnChange = type =>
				{
					lock (_sync)
					{
						_changed.Add(entry);
					}
				};
				system.OnSomethingChanged += entry.OnChange;
				_entries[system] = entry;
			}
		}

		public void Unregister(PrototypeSystem system)
		{
			if (system == null)
			{
				return;
			}
			lock (_sync)
			{
				Entry entry;
				if (_entries.TryGetValue(system, out entry))
				{
					system.OnSomethingChanged -= entry.OnChange;
					_entries.Remove(system);
					_changed.Remove(entry);
					_toSend.Remove(entry);
				}
			}
		}

		public void PushLocalChanges()
		{
			lock (_sync)
			{
				foreach (Entry entry in _changed)
				{
					if (!_toSend.Contains(entry))
					{
						_toSend.Add(entry);
					}
				}
				_changed.Clear();
			}
		}

		public void RunTheSync(NetworkView view, string rpcName)
		{
			List<Entry> sending;
			lock (_sync)
			{
				sending = new List<Entry>(_toSend);
				_toSend.Clear();
			}
			if (view == null)
			{
				return;
			}
			foreach (Entry entry in sending)
			{
				string values = JsonConvert.SerializeObject(entry.System.ToJsonValues());
				view.RPC(rpcName, RPCMode.Others, (int)entry.Tag, entry.LocalPosition.x, entry.LocalPosition.y, entry.LocalPosition.z, values);
			}
		}
	}
}
