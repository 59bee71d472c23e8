// Replacement for the framework's ProTip, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A tip made of segments, each placed at a position; the special segments are kept by their kind.</summary>
	public class ProTip : IToolTip
	{
		public readonly List<KeyValuePair<Position, IProTipSegment>> Segments = new List<KeyValuePair<Position, IProTipSegment>>();

		public readonly Dictionary<UniqueTipType, IProTipSegment> Specials = new Dictionary<UniqueTipType, IProTipSegment>();

		public bool InfoOnly { get; set; }

		public ISizing TipWidth { get; set; }

		public Vector2? FractionalPositionOverride { get; set; }

		public bool HasContent
		{
			get { return Segments.Count > 0 || Specials.Count > 0; }
		}

		public void SetSpecial_Interaction(string text)
		{
			SetSpecial(UniqueTipType.Interaction, new ProTipSegment_Text(ProTipSegment.SegmentTipMaxWidth, text));
		}

		public T Add<T>(T segment, Position position = default(Position)) where T : IProTipSegment
		{
			Segments.Add(new KeyValuePair<Position, IProTipSegment>(position, segment));
			return segment;
		}

		public T Add<T>(Position position, T segment) where T : IProTipSegment
		{
			return Add(segment, position);
		}

		public ProTip Add(Position position, string text)
		{
			Add(new ProTipSegment_Text(ProTipSegment.SegmentTipMaxWidth, text), position);
			return this;
		}

		public ProTip Add(Position position, int width, string text)
		{
			Add(new ProTipSegment_Text(width, text), position);
			return this;
		}

		public ProTip Add(string text, Position position = default(Position))
		{
			Add(new ProTipSegment_Text(ProTipSegment.SegmentTipMaxWidth, text), position);
			return this;
		}

		public void SetSpecial(UniqueTipType type, IProTipSegment segment)
		{
			Specials[type] = segment;
		}

		public void SetSpecial_Name(string name, string description)
		{
			SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(name, description));
		}

		/// <summary>Copies every segment of the given tip into this one.</summary>
		public void AddThisEntireTipIn(ProTip other, int x, int y)
		{
			if (other == null)
			{
				return;
			}
			Segments.AddRange(other.Segments);
			foreach (KeyValuePair<UniqueTipType, IProTipSegment> special in other.Specials)
			{
				Specials[special.Key] = special.Value;
			}
		}

		public string GetText()
		{
			List<string> parts = new List<string>();
			foreach (IProTipSegment special in Specials.Values)
			{
				parts.Add(special.GetText());
			}
			foreach (KeyValuePair<Position, IProTipSegment> segment in Segments)
			{
				parts.Add(segment.Value.GetText());
			}
			return string.Join("\n", parts);
		}
	}
}
