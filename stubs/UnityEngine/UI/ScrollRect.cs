// Stand-in for the engine's UI ScrollRect, written from its callers: holds its scroll position; lays out nothing.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 velocity { get; set; }
		public float scrollSensitivity { get; set; } = 1f;
		/// <summary>
		/// Only stored here, unlike Unity, which derives it from the content and viewport bounds
		/// and moves the content when it is set.
		/// </summary>
		public Vector2 normalizedPosition { get; set; }

		public float horizontalNormalizedPosition
		{
			get
			{
				return normalizedPosition.x;
			}
			set
			{
				normalizedPosition = new Vector2(value, normalizedPosition.y);
			}
		}

		public float verticalNormalizedPosition
		{
			get
			{
				return normalizedPosition.y;
			}
			set
			{
				normalizedPosition = new Vector2(normalizedPosition.x, value);
			}
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public virtual void CalculateLayoutInputVertical()
		{
		}

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}
	}
}
