// Stand-in for the engine's UI Graphic, written from its callers: holds its colour and material, draws nothing.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform
		{
			get
			{
				return GetComponent<RectTransform>();
			}
		}

		public virtual void SetAllDirty()
		{
		}

		public virtual void SetVerticesDirty()
		{
		}

		public virtual void SetLayoutDirty()
		{
		}

		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			color = targetColor;
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = color;
			c.a = alpha;
			color = c;
		}
	}
}
