// Replacement for the framework's LaserBeams, written from its callers: it keeps the beam's
// range, width and colour on its line and lights nothing.
using UnityEngine;

namespace SeltaVel.Effects.Creators.Lasers
{
	/// <summary>
	/// A laser beam drawn as a line from its transform along its forward direction. Its range,
	/// width and colour are kept on the line; subclasses work out how far the beam reaches in
	/// RenderLaser.
	/// </summary>
	public class LaserBeams : MonoBehaviour
	{
		protected Transform myTransform;

		protected float maxLength = 1000f;

		protected float width = 0.1f;

		protected Color color = Color.white;

		public LineRenderer LineRenderer;

		public void Awake()
		{
			myTransform = transform;
			if (LineRenderer == null)
			{
				LineRenderer = GetComponent<LineRenderer>();
			}
		}

		public void Start()
		{
			UncommonStart();
		}

		public virtual void UncommonStart()
		{
		}

		public virtual void RenderLaser()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public void SetMaxLength(float length)
		{
			maxLength = length;
		}

		public void SetRange(float range)
		{
			if (LineRenderer != null && LineRenderer.positionCount > 1)
			{
				LineRenderer.SetPosition(1, new Vector3(0f, 0f, range));
			}
		}

		public void SetWidth(float newWidth)
		{
			width = newWidth;
			if (LineRenderer != null)
			{
				LineRenderer.startWidth = newWidth;
				LineRenderer.endWidth = newWidth;
			}
		}

		public void ChangeColor(Color newColor)
		{
			color = newColor;
			if (LineRenderer != null)
			{
				LineRenderer.startColor = newColor;
				LineRenderer.endColor = newColor;
			}
		}
	}
}
