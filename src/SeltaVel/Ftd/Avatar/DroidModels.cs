/*
 * Defines the droid avatar models, which are always unlocked and all load from one shared "droid"
 * bundle. Each concrete subclass only supplies Index, which picks the asset "prefab" plus that
 * number; for example, DroidModel03 loads "prefab3".
 */
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public abstract class DroidModels : ModelConfigBase
	{
		private static BundleLoader _bundle = new BundleLoader(Constants.Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "droid");

		public override int SortOrder => 1;

		/// <summary>
		/// Chooses which bundle asset SpawnIn loads; the subclasses here use 1 to 4.
		/// </summary>
		public abstract int Index { get; }

		/// <summary>
		/// There is nothing to unlock, so dlcName is empty and the result is always true.
		/// </summary>
		public override bool IsUnlocked(out string dlcName)
		{
			dlcName = "";
			return true;
		}

		public override string Name => "Droid";

		public override string Description => "A remotely operated droid";

		public override Transform SpawnIn(Transform transform)
		{
			return UseBundleLoader(transform, _bundle, $"prefab{Index}");
		}

		public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>()
		{
			"Robot_01_mesh"
		};
	}

	public class DroidModel01 : DroidModels
	{
		public override int Index => 1;
	}

	public class DroidModel02 : DroidModels
	{
		public override int Index => 2;
	}

	public class DroidModel03 : DroidModels
	{
		public override int Index => 3;
	}

	public class DroidModel04 : DroidModels
	{
		public override int Index => 4;
	}
}
