/*
 * Tracks a laser beam's stored energy against its cavity capacity and part counts, and derives how
 * much energy and damage each shot delivers. SetParts sets the capacity and counts and clamps the
 * current energy. GiveEnergy and TakeEnergy keep energy within 0 to MaxEnergy, and each of these
 * three recomputes EnergyAvailablePerSecond. SetQSwitch chooses between continuous wave and a
 * pulse interval. GetReadyToFire uses that interval to gate shots, and ShotsPerSec uses it to
 * split the per-second energy into equal slices. GetDamageThisFrame and
 * UseEnergyAvailableThisFrame work from the same per-shot slice.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Overworld.Objects.Types;
using SeltaVel.Ftd.Planets;
using UnityEngine;

namespace SeltaVel.Ftd.Factories
{
    public class BeamInfo
    {
        public int FrequencyDoublers;
        public int CubicMetresOfPumping;
        public int QSwitches;
        public int Destabilisers;
        public LaserOutputRegulator Regulator;
        public int FeelerVersion;

        public float EnergyShortage => this.MaxEnergy - this.Energy;
        public float Energy {get; set;}
        public float MaxEnergy {get; private set;}

        public float EnergyAvailablePerSecond {get; private set;}
        /// <summary>
        /// With a regulator, its discharge rate is read as a percentage and divided by 100. Without
        /// one, the base constant applies.
        /// </summary>
        public float CavityDischargeRate => this.Regulator ? this.Regulator.Data.DischargeRate / 100f : LaserConstants.BaseCavityDischargeRate;
        /// <summary>
        /// Each destabiliser compounds the discharge. For example, a rate of 0.1 with 1
        /// destabiliser gives 1 - 0.9^2 = 0.19 of the energy per second.
        /// </summary>
        public float EnergyFractionPerSec => Mathf.Clamp01(1f - Mathf.Pow(1 - this.CavityDischargeRate, this.Destabilisers+1)); 
        /// <summary>
        /// Continuous wave fires once per fixed step, so a 0.02 s step gives 50 shots. Pulsed mode
        /// gives 2^(q-1) shots, so 3 Q-switches give 4, matching the 0.25 s interval.
        /// </summary>
        public int ShotsPerSec => this.IsCW() ? (int) Mathf.Round(1f / GameTimer.Instance.FixedDeltaTimeCache) : (int)Mathf.Pow(2,this.QSwitches-1);
        /// <summary>
        /// The pump's power need is rounded to a whole number before it is multiplied by the
        /// pumping volume.
        /// </summary>
        public int PowerPerSec => this.CubicMetresOfPumping * (int) Rounding.R0(LaserPump.CubicMeterPowerNeeded);
        public float DamagePerEnergy => this.IsCW() ? LaserConstants.ContinuousDamagePerEnergy : LaserConstants.PulsedDamagePerEnergy;
        public float DamagePerSec => CubicMetresOfPumping * LaserConstants.EnergyPumpRatePerCubicMeter * DamagePerEnergy;
        private float _fireTime = -1f;
        private readonly GameTime _lastFireTime = new GameTime();
        private readonly GameTime _lastFireTimeTemp = new GameTime();

        public void GiveEnergy(float n)
        {
            // A negative amount only logs a warning, and zero changes nothing. Either way the
            // available energy is not recomputed.
            if (n < 0)
            {
                "Why is energy given to beam negative?".LogWarning(LogOptions.Default);
                return;
            }

            if (n > 0)
            {
                this.Energy += n;
                this.Energy = Mathf.Min(this.Energy, this.MaxEnergy);
                CalculateEnergyAvailable();
            }
        }

        public void TakeEnergy(float n)
        {
            if (n < 0)
            {
                "Why is energy taken from beam negative?".LogWarning(LogOptions.Default);
                return;
            }

            if (n > 0)
            {
                this.Energy -= n;
                this.Energy = Mathf.Max(0, this.Energy);
                CalculateEnergyAvailable();
            }
        }

        public void SetParts(float cavityCapacity, int frequencyDoublers, int cubicMetresOfPumping, int destabilisers)
        {
            this.FrequencyDoublers = frequencyDoublers;
            this.CubicMetresOfPumping = cubicMetresOfPumping;
            this.Destabilisers = destabilisers;
            this.MaxEnergy = cavityCapacity;
            // Shrinking the capacity discards any stored energy above the new maximum.
            this.Energy = Mathf.Clamp(this.Energy, 0, this.MaxEnergy);
            CalculateEnergyAvailable();
        }

        /// <summary>
        /// Reset leaves QSwitches, the Regulator and the fire interval untouched.
        /// </summary>
        public void Reset()
        {
            this.FrequencyDoublers = 0;
            this.CubicMetresOfPumping = 0;
            this.Destabilisers = 0;
            this.MaxEnergy = 0;
            this.Energy = 0;
            this.EnergyAvailablePerSecond = 0;

        }

        public void SetQSwitch(int qSwitches)
        {
            this.QSwitches = qSwitches;
            // An interval of -1 marks continuous wave. One to four Q-switches halve the interval
            // from 1 s each time, and any other count, negatives included, uses 0.1 s.
            switch (qSwitches)
            {
                case 0:
                    _fireTime = -1f;
                    break;
                case 1:
                    _fireTime = 1;
                    break;
                case 2:
                    _fireTime = 0.5f;
                    break;
                case 3:
                    _fireTime = 0.25f;
                    break;
                case 4:
                    _fireTime = 0.125f;
                    break;
                default:
                    _fireTime = 0.1f;
                    break;
            }
        }

        public float GetSpawnEnergy()
        {
            // The spawn energy is what the pumps would supply over a fixed number of seconds,
            // capped at the cavity capacity.
            return Mathf.Min(MaxEnergy, CubicMetresOfPumping * LaserConstants.EnergyPumpRatePerCubicMeter * LaserConstants.CavitySpawnPumpingSeconds);
        }

        public bool GetReadyToFire(bool fireIt)
        {
            // A continuous-wave beam never reports ready through this gate.
            if (_fireTime == -1f)
                return false;

            if (fireIt)
            {
                // The time of a shot is held in the temp timer and copied into _lastFireTime only
                // when the temp was not set this frame. This keeps a shot taken this frame from
                // blocking later calls in the same frame.
                if (_lastFireTimeTemp.NotSetThisFrame()) _lastFireTime.Now(_lastFireTimeTemp);
                // The 0.01 s tolerance lets a 0.25 s interval fire after 0.24 s.
                if (_lastFireTime.Since > _fireTime - 0.01f)
                {
                    _lastFireTimeTemp.Now();
                    return true;
                }

                return false;
            }

            // When fireIt is false, a pulsed beam is reported ready without touching either timer.
            return true;
        }

        public bool IsPulsed()
        {
            return _fireTime > 0;
        }
        
        public bool IsCW()
        {
            return _fireTime == -1f;
        }

        public float GetDamageThisFrame()
        {
            // The public Energy setter does not recompute the available energy, so this refreshes
            // a stale zero before it is used.
            if(this.EnergyAvailablePerSecond == 0 && this.Energy > 0)
            {
                CalculateEnergyAvailable();
            }
            // Example: 100 energy per second over 4 shots gives 25 per shot. With only 10 stored,
            // the slice is capped at 10, and that is multiplied by DamagePerEnergy.
            return Mathf.Min(EnergyAvailablePerSecond / (float)ShotsPerSec, Energy) * DamagePerEnergy;
        }

        public void UseEnergyAvailableThisFrame()
        {
            // This takes the uncapped slice, and TakeEnergy clamps the stored energy at zero.
            TakeEnergy(EnergyAvailablePerSecond / ShotsPerSec);
        }

        public void CalculateEnergyAvailable()
        {
            // A regulator bases the output on full capacity. Without one it is based on current
            // energy, so the output falls as the cavity drains.
            this.EnergyAvailablePerSecond =  EnergyFractionPerSec * (this.Regulator ? MaxEnergy : Energy);
        }
    }

}
