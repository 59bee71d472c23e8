// Stand-in for the engine's UI Slider, written from its callers: holds its value within its range and tells its listeners when it changes.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float m_Value;
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float value
		{
			get
			{
				return m_Value;
			}
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
				{
					v = Mathf.Round(v);
				}
				if (v != m_Value)
				{
					m_Value = v;
					onValueChanged.Invoke(v);
				}
			}
		}

		public float normalizedValue
		{
			get
			{
				return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, m_Value);
			}
			set
			{
				this.value = Mathf.Lerp(minValue, maxValue, value);
			}
		}
	}
}
