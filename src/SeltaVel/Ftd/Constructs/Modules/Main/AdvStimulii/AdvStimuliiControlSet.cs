/*
 * Holds three drive values in one array. SetDrive and AddToDrive round each result to four decimal
 * places and clamp it to -1..1. The Primary, Secondary and Tertiary properties read and write
 * indexes 0, 1 and 2 of that array directly, without rounding or clamping.
 */
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.AdvStimulii
{
    public class AdvStimuliiControlSet
    {
        /// <summary>
        /// Returns the backing array itself rather than a copy, so writes through it change the
        /// drives without clamping.
        /// </summary>
        public float[] GetDrives()
        {
            return drives;
        }

        public float Primary
        {
            get { return drives[0]; }
            set { drives[0] = value; }
        }

        public float Secondary
        {
            get { return drives[1]; }
            set { drives[1] = value; }
        }

        public float Tertiary
        {
            get { return drives[2]; }
            set { drives[2] = value; }
        }

        public void SetDrive(int drive, float driveValue)
        {
            driveValue = (float) Math.Round((double) driveValue, 4);
            drives[drive] = Mathf.Clamp(driveValue, -1f, 1f);
        }

        public void AddToDrive(int drive, float change)
        {
            // The sum is rounded before clamping: drive 0.95 plus change 0.1 gives 1.05, which
            // becomes 1. An index outside 0..2 throws from the array access.
            float roundedDrive = (float) Math.Round((double) (drives[drive] + change), 4);
            drives[drive] = Mathf.Clamp(roundedDrive, -1f, 1f);
        }

        public float GetDrive(int drive)
        {
            return drives[drive];
        }

        private readonly float[] drives = new float[3];
    }
}
