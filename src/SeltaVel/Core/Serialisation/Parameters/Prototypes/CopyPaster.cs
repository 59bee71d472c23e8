using System;
using System.Collections.Generic;
using SeltaVel.Core.Serialisation.AsDouble;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// The clipboard for single packages of variables: a copy is saved as bytes under the package's
	/// type, and can be pasted into any package of that type.
	/// </summary>
	public static class CopyPaster
	{
		private static readonly Dictionary<Type, byte[]> _clipboard = new Dictionary<Type, byte[]>();

		/// <summary>
		/// Saves the package to the clipboard under its type and gives the saved bytes.
		/// </summary>
		public static byte[] Copy<T>(T system) where T : PrototypeSystem
		{
			if (system == null)
			{
				return null;
			}
			byte[] data = Serialize(system);
			_clipboard[typeof(T)] = data;
			return data;
		}

		/// <summary>
		/// Loads the clipboard's copy of this type into the package; false when there is none.
		/// </summary>
		public static bool Paste<T>(T system) where T : PrototypeSystem
		{
			byte[] data;
			if (system == null || !_clipboard.TryGetValue(typeof(T), out data))
			{
				return false;
			}
			Paste(system, data);
			return true;
		}

		/// <summary>
		/// Loads bytes that Copy gave into the package.
		/// </summary>
		public static void Paste(PrototypeSystem system, byte[] data)
		{
			if (system == null || data == null)
			{
				return;
			}
			SuperSaverBytesWithId ss = new SuperSaverBytesWithId(false);
			uint position = 0u;
			ss.Deserialise(data, ref position);
			system.Load(ss, SaveCriteria.ClipBoard);
		}

		public static bool ReadyToPaste<T>(T system) where T : PrototypeSystem
		{
			return ReadyToPaste(typeof(T));
		}

		public static bool ReadyToPaste(Type type)
		{
			return _clipboard.ContainsKey(type);
		}

		private static byte[] Serialize(PrototypeSystem system)
		{
			SuperSaverBytesWithId ss = new SuperSaverBytesWithId(true);
			system.Save(ss, SaveCriteria.ClipBoard);
			return ss.ToBytes();
		}
	}
}
