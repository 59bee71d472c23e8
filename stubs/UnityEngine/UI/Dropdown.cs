// Stand-in for the engine's UI Dropdown, written from its callers: holds its options and choice and tells its listeners when the choice changes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData()
			{
			}
			public OptionData(string text)
			{
				this.text = text;
			}
			public OptionData(Sprite image)
			{
				this.image = image;
			}
			public OptionData(string text, Sprite image)
			{
				this.text = text;
				this.image = image;
			}
			public string text { get; set; }
			public Sprite image { get; set; }
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		private int m_Value;
		// Saved with the object, as the engine's are, so a copy of a prefab has its options.
		[field: SerializeField]
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public Text captionText { get; set; }

		public int value
		{
			get
			{
				return m_Value;
			}
			set
			{
				int v = options.Count > 0 ? Mathf.Clamp(value, 0, options.Count - 1) : 0;
				if (v != m_Value)
				{
					m_Value = v;
					onValueChanged.Invoke(v);
				}
			}
		}

		public void AddOptions(List<string> options)
		{
			foreach (string o in options)
			{
				this.options.Add(new OptionData(o));
			}
		}

		public void AddOptions(List<OptionData> options)
		{
			this.options.AddRange(options);
		}

		public void AddOptions(List<Sprite> options)
		{
			foreach (Sprite o in options)
			{
				this.options.Add(new OptionData(o));
			}
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
		}

		public void RefreshShownValue()
		{
			if (captionText != null && m_Value < options.Count)
			{
				captionText.text = options[m_Value].text;
			}
		}
	}
}
