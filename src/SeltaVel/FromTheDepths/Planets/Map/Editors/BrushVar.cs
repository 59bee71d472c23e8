/*
 * Holds one adjustable brush setting: its range, label, tip and optional hooks. When SliderFn is
 * set, it reshapes each changed value before the value is stored.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ui.Tips;
using System;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class BrushVar
	{
		public float Min { get; set; }

		public float Max { get; set; }

		public bool Used { get; set; }

		public ToolTip ToolTip { get; set; }

		public string Name { get; set; }

		private float _value;
		public float Value
		{
			get
			{
				return this._value;
			}
			// Assigning a value equal to the stored one returns early. Otherwise the incoming
			// value passes through SliderFn when one is set, so a SliderFn that rounds would store
			// 3 when given 2.6.
			set
			{
				if (this._value == value)
				{
					return;
				}
				if (this.SliderFn != null)
				{
					this._value = this.SliderFn(value);
				}
				else
				{
					this._value = value;
				}
			}
		}

		public Func<float, float> SliderFn { get; set; }

		public Action<BrushVar> BespokeGuiFn { get; set; }

		public Action<MapBoardSection> BoardSectionFn { get; set; }

		public ObjectId IdForComparisons { get; set; }

	}
}
