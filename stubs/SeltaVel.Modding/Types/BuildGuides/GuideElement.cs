// Replacement for the framework's GuideElement, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

namespace SeltaVel.Modding.Types.BuildGuides
{
	/// <summary>
	/// One stage of a build guide: its name and text, the blocks to place and their saved data.
	/// </summary>
	public class GuideElement
	{
		public enum GuideChangeType
		{
			Add,
			Remove
		}

		/// <summary>
		/// One block of a stage: which item, where, turned how, and whether it is added or removed.
		/// </summary>
		public class GE
		{
			public ReferenceToComponentId ItemReference { get; set; } = new ReferenceToComponentId();

			public Vector3i LocalPosition { get; set; }

			public Quaternion LocalRotation { get; set; }

			public GuideChangeType ChangeType { get; set; }
		}

		public GuideElement()
			: this("")
		{
		}

		public GuideElement(string name)
		{
			Name = new LocalStringScraped(name);
		}

		public LocalStringScraped Name { get; set; }

		public LocalStringScraped Description { get; set; } = new LocalStringScraped("");

		public LocalStringScraped ExtraNote { get; set; } = new LocalStringScraped("");

		public List<GE> BlocksToPlace { get; set; } = new List<GE>();

		public byte[] BlockData { get; set; }
	}
}
