/*
 * A selectable avatar model: its texts, sort order, first-person hidden part names, and spawning
 * under a transform.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface IModelConfig
	{
		string Name { get; }

		string Description { get; }

		Transform SpawnIn(Transform transform);

		bool AreRepairArmsPresent { get; }

		string ItemPlacementMeshName { get; }

		List<string> PartsToBeInvisibleInFirstPerson { get; }

		int SortOrder { get; }

		/// <summary>
		/// C# requires every implementation to assign dlcName on each return, including when it
		/// returns true.
		/// </summary>
		bool IsUnlocked(out string dlcName);
	}
}
