// Replacement for the framework's record of one update's control requests, written from the callers of IControlRestricted.Last.
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.ConstructModules
{
	/// <summary>
	/// The control requests made of a construct in one update, added up by control, and its drives.
	/// </summary>
	public class ControlInputs
	{
		private readonly Dictionary<ControlType, float> _inputs = new Dictionary<ControlType, float>();
		private readonly Dictionary<Drive, float> _drives = new Dictionary<Drive, float>();

		public float GetInput(ControlType control)
		{
			float value;
			return _inputs.TryGetValue(control, out value) ? value : 0f;
		}

		public float GetDrive(Drive drive)
		{
			float value;
			return _drives.TryGetValue(drive, out value) ? value : 0f;
		}

		/// <summary>
		/// The request for the positive control less that for the negative one.
		/// </summary>
		public float Axis(ControlType positive, ControlType negative)
		{
			return GetInput(positive) - GetInput(negative);
		}

		public void Add(ControlType control, float value)
		{
			_inputs[control] = GetInput(control) + value;
		}

		public void Set(ControlType control, float value)
		{
			_inputs[control] = value;
		}

		public void SetDrive(Drive drive, float value)
		{
			_drives[drive] = value;
		}

		public IEnumerable<KeyValuePair<ControlType, float>> Inputs
		{
			get
			{
				return _inputs;
			}
		}

		public void CopyDrivesFrom(ControlInputs other)
		{
			_drives.Clear();
			foreach (KeyValuePair<Drive, float> drive in other._drives)
			{
				_drives[drive.Key] = drive.Value;
			}
		}

		public void Clear()
		{
			_inputs.Clear();
		}
	}
}
