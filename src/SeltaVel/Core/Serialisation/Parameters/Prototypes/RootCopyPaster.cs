using System;
using System.Collections.Generic;
using SeltaVel.Core.Serialisation.AsDouble;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// The clipboard for whole objects such as blocks: every package of variables the object holds
	/// (see SetFinder) is saved, each under the name of its member, and the copy can be pasted into
	/// any object of the same type.
	/// </summary>
	public static class RootCopyPaster
	{
		private static Type _copiedType;

		private static byte[] _copied;

		/// <summary>
		/// Saves the object's packages to the clipboard; false when there is no object.
		/// </summary>
		public static bool Copy<T>(T root) where T : class
		{
			if (root == null)
			{
				return false;
			}
			_copied = Serialize(root, SaveCriteria.ClipBoard);
			_copiedType = root.GetType();
			return true;
		}

		/// <summary>
		/// Loads the clipboard into the object; false when there is no object or the clipboard holds
		/// a copy of another type.
		/// </summary>
		public static bool Paste<T>(T root) where T : class
		{
			if (!ReadyToPaste(root))
			{
				return false;
			}
			Deserialize(root, _copied, SaveCriteria.ClipBoard);
			return true;
		}

		public static bool ReadyToPaste<T>(T root) where T : class
		{
			return root != null && _copied != null && _copiedType == root.GetType();
		}

		/// <summary>
		/// Every package of the object, each saved into its own entry keyed by its member's name.
		/// </summary>
		public static byte[] Serialize(object root, SaveCriteria criteria)
		{
			SuperSaverBytesWithId all = new SuperSaverBytesWithId(true);
			ProtoSystemStub packages = SetFinder.GetAllPackages(root);
			if (packages != null)
			{
				foreach (Prop prop in packages.OurModuleProperties)
				{
					PrototypeSystem system = prop.GetSystem(root);
					if (system != null)
					{
						SuperSaverBytesWithId one = new SuperSaverBytesWithId(true);
						system.Save(one, criteria);
						all.Write(KeyOf(prop.Name), one.ToBytes());
					}
				}
			}
			return all.ToBytes();
		}

		/// <summary>
		/// Loads what Serialize gave into the packages of the object; packages without an entry are
		/// left as they are.
		/// </summary>
		public static void Deserialize(object root, byte[] data, SaveCriteria criteria)
		{
			ProtoSystemStub packages = SetFinder.GetAllPackages(root);
			if (packages == null || data == null)
			{
				return;
			}
			SuperSaverBytesWithId all = new SuperSaverBytesWithId(false);
			uint position = 0u;
			all.Deserialise(data, ref position);
			foreach (Prop prop in packages.OurModuleProperties)
			{
				PrototypeSystem system = prop.GetSystem(root);
				byte[] bytes;
				if (system != null && all.TryRead(KeyOf(prop.Name), out bytes))
				{
					SuperSaverBytesWithId one = new SuperSaverBytesWithId(false);
					uint onePosition = 0u;
					one.Deserialise(bytes, ref onePosition);
					system.Load(one, criteria);
				}
			}
		}

		/// <summary>
		/// A hash of the member name that stays the same from run to run.
		/// </summary>
		private static uint KeyOf(string name)
		{
			uint hash = 2166136261u;
			foreach (char c in name)
			{
				hash ^= c;
				hash *= 16777619u;
			}
			return hash;
		}
	}
}
