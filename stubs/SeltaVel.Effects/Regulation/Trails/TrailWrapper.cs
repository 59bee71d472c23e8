// Replacement for the framework's TrailWrapper, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.Regulation.Trails
{
	/// <summary>
	/// Sets a trail renderer's colour, time, widths and material in one place. Switching it off
	/// stops it emitting; a missing renderer keeps the values only.
	/// </summary>
	public class TrailWrapper : ITrailWrapper
	{
		protected readonly TrailRenderer _trail;
		private Color _color = Color.white;
		private float _time;
		private float _startWidth;
		private float _endWidth;
		private bool _on = true;

		public TrailWrapper(TrailRenderer trail)
		{
			_trail = trail;
			if (_trail != null)
			{
				_time = _trail.time;
				_startWidth = _trail.startWidth;
				_endWidth = _trail.endWidth;
			}
		}

		public Color Color
		{
			get { return _color; }
			set
			{
				_color = value;
				if (_trail != null)
				{
					_trail.startColor = value;
					_trail.endColor = new Color(value.r, value.g, value.b, 0f);
				}
			}
		}

		public float Time
		{
			get { return _time; }
			set
			{
				_time = value;
				if (_trail != null)
				{
					_trail.time = value;
				}
			}
		}

		public float StartWidth
		{
			get { return _startWidth; }
			set
			{
				_startWidth = value;
				if (_trail != null)
				{
					_trail.startWidth = value;
				}
			}
		}

		public float EndWidth
		{
			get { return _endWidth; }
			set
			{
				_endWidth = value;
				if (_trail != null)
				{
					_trail.endWidth = value;
				}
			}
		}

		public virtual bool On
		{
			get { return _on; }
			set
			{
				_on = value;
				if (_trail != null)
				{
					_trail.emitting = value;
				}
			}
		}

		public void ClearLine()
		{
			if (_trail != null)
			{
				_trail.Clear();
			}
		}

		public void SetMaterial(Material material)
		{
			if (_trail != null)
			{
				_trail.material = material;
			}
		}

		public void WipeMaterial()
		{
			if (_trail != null)
			{
				_trail.material = null;
			}
		}
	}
}
