/*
 * Stores control requests as a grid of five modes by nine control types, plus five drive values.
 * Clamping keeps the inputs in 0..1, or -1..1 for the propulsion column. SetDrive and AddToDrive
 * round drives and clamp them to -1..1. The bulk methods and Max/Min only touch mode rows 0 to 2.
 * Single requests can address any cell by mode and type.
 */
using System;
using UnityEngine;

namespace Depreciated
{
	public class ControlSet
	{
		/// <summary>
		/// Rows are control modes (5) and columns are control types (9). Column 8 allows -1..1 and
		/// the rest 0..1.
		/// </summary>
		private float[,] inputs = new float[5, 9];

		/// <summary>
		/// Five drive values indexed by Drive, also exposed as WaterSpeed, AirSpeed, Primary,
		/// Secondary and Tertiary for slots 0 to 4.
		/// </summary>
		private float[] drives = new float[5];

		/// <summary>
		/// Returns the field's own array, so writes by the caller change this set directly.
		/// </summary>
		public float[,] GetInputs()
		{
			return inputs;
		}

		public float[] GetDrives()
		{
			return drives;
		}

		/// <summary>
		/// Replaces the array rather than clearing it, so a grid obtained earlier from GetInputs no
		/// longer tracks this set.
		/// </summary>
		public void ResetInputs()
		{
			inputs = new float[5, 9];
		}

		public void SetInputs(float[,] newInputs)
		{
			// Copies only mode rows 0 to 2 without clamping; rows 3 and 4 keep their values, and
			// newInputs must be at least 3 by 9.
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 9; j++)
				{
					inputs[i, j] = newInputs[i, j];
				}
			}
		}

		/// <summary>
		/// Adds into rows 0 to 2 and clamps each cell; for example, 0.7 plus 0.6 in column 3 gives
		/// 1, and -0.4 plus -0.8 in column 8 gives -1.
		/// </summary>
		public void AddInputs(float[,] newInputs)
		{
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 9; j++)
				{
					inputs[i, j] += newInputs[i, j];
					if (j < 8)
					{
						inputs[i, j] = Mathf.Clamp(inputs[i, j], 0f, 1f);
					}
					else
					{
						inputs[i, j] = Mathf.Clamp(inputs[i, j], -1f, 1f);
					}
				}
			}
		}

		/// <summary>
		/// Keeps the larger value of each pair of cells, then clamps each cell as AddInputs does.
		/// </summary>
		public void MaxOfInputs(float[,] newInputs)
		{
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 9; j++)
				{
					inputs[i, j] = Mathf.Max(inputs[i, j], newInputs[i, j]);
					if (j < 8)
					{
						inputs[i, j] = Mathf.Clamp(inputs[i, j], 0f, 1f);
					}
					else
					{
						inputs[i, j] = Mathf.Clamp(inputs[i, j], -1f, 1f);
					}
				}
			}
		}

		/// <summary>
		/// Max and Min scan across the water, land and air modes for one control type.
		/// </summary>
		public float Max(ControlType Type)
		{
			return Mathf.Max(Mathf.Max(inputs[0, (int)Type], inputs[1, (int)Type]), inputs[2, (int)Type]);
		}

		public float Min(ControlType Type)
		{
			return Mathf.Min(Mathf.Min(inputs[0, (int)Type], inputs[1, (int)Type]), inputs[2, (int)Type]);
		}

		public float WaterSpeed
		{
			get
			{
				return drives[0];
			}
			set
			{
				drives[0] = value;
			}
		}

		public float AirSpeed
		{
			get
			{
				return drives[1];
			}
			set
			{
				drives[1] = value;
			}
		}

		public float Primary
		{
			get
			{
				return drives[2];
			}
			set
			{
				drives[2] = value;
			}
		}

		public float Secondary
		{
			get
			{
				return drives[3];
			}
			set
			{
				drives[3] = value;
			}
		}

		public float Tertiary
		{
			get
			{
				return drives[4];
			}
			set
			{
				drives[4] = value;
			}
		}

		/// <summary>
		/// Adds to one cell; only MainPropulsion gets the -1..1 range and every other type is held
		/// to 0..1.
		/// </summary>
		public void MakeRequest(ControlModes mode, ControlType type, float val = 1f)
		{
			inputs[(int)mode, (int)type] += val;
			if (type == ControlType.MainPropulsion)
			{
				inputs[(int)mode, (int)type] = Mathf.Clamp(inputs[(int)mode, (int)type], -1f, 1f);
			}
			else
			{
				inputs[(int)mode, (int)type] = Mathf.Clamp(inputs[(int)mode, (int)type], 0f, 1f);
			}
		}

		/// <summary>
		/// Uses the same clamping as MakeRequest but overwrites the cell instead of adding to it.
		/// </summary>
		public void SetRequest(ControlModes mode, ControlType type, float val = 1f)
		{
			inputs[(int)mode, (int)type] = val;
			if (type == ControlType.MainPropulsion)
			{
				inputs[(int)mode, (int)type] = Mathf.Clamp(inputs[(int)mode, (int)type], -1f, 1f);
			}
			else
			{
				inputs[(int)mode, (int)type] = Mathf.Clamp(inputs[(int)mode, (int)type], 0f, 1f);
			}
		}

		/// <summary>
		/// Rounds to four decimal places before clamping, so 0.123456 is stored as 0.1235 and 1.5
		/// is stored as 1.
		/// </summary>
		public void SetDrive(Drive drive, float driveValue)
		{
			driveValue = (float)Math.Round(driveValue, 4);
			drives[(int)drive] = Mathf.Clamp(driveValue, -1f, 1f);
		}

		public void AddToDrive(Drive drive, float change)
		{
			// The sum is rounded to four places and then clamped; for example, 0.95 plus 0.1 gives
			// 1.
			float val = (float)Math.Round(drives[(int)drive] + change, 4);
			drives[(int)drive] = Mathf.Clamp(val, -1f, 1f);
		}

		public float GetDrive(Drive drive)
		{
			return drives[(int)drive];
		}

		public float GetInput(ControlModes mode, ControlType type)
		{
			return inputs[(int)mode, (int)type];
		}
	}
}
