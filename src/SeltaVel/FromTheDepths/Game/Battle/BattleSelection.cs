/*
 * Tracks the fleets the player has clicked to join a battle and runs a countdown on ChangeTime
 * that restarts on every change. BattleShouldBegin turns true once at least one fleet is picked
 * and more than 3 has passed. A snapshot of the command-centre selection at the last pick is kept,
 * so a click made under a different selection starts the picks over.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Widgets;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class BattleSelection<T>
    {
        public bool BattleShouldBegin
        {
            get { return Fleets.Count > 0 && ChangeTime.Since > 3; }
        }

        public List<T> OurSelectedFleetsAtTheTime { get; } = new List<T>();

        public List<T> Fleets = new List<T>();

        public RealTime ChangeTime = new RealTime();

        public void
            FleetClicked(T F, List<T> ourSelectedFleetsAtTheTime,
                         OkayToClick clickType) //ourSelectedFleets are the ones selected in the command centre
        {
            if (clickType == OkayToClick.ShowTimerAndAllowClick)
            {
                if (!Fleets.Contains(F))
                {
                    // A changed command-centre selection wipes earlier picks before F is added and
                    // the snapshot is replaced.
                    if (AreDifferentFleets(ourSelectedFleetsAtTheTime, OurSelectedFleetsAtTheTime))
                    {
                        Fleets.Clear();
                    }
                    OurSelectedFleetsAtTheTime.Clear();
                    OurSelectedFleetsAtTheTime.AddRange(ourSelectedFleetsAtTheTime);

                    Fleets.Add(F);
                    ChangeTime.Now();
                }
                else
                {
                    // Clicking an already picked fleet under a changed selection clears every
                    // pick; under the same selection it only unpicks F.
                    if (AreDifferentFleets(ourSelectedFleetsAtTheTime, OurSelectedFleetsAtTheTime))
                    {
                        Fleets.Clear();
                        OurSelectedFleetsAtTheTime.Clear();
                        ChangeTime.Now();
                    }
                    else
                    {
                        Fleets.Remove(F);
                        ChangeTime.Now();
                    }
                }
            }
            else if (clickType == OkayToClick.ShowTimerAndAllowCancel)
            {
                Fleets.Remove(F);
                ChangeTime.Now();
            }
            else
            {
            }

            // The snapshot is emptied whenever nothing is picked, so the next pick compares
            // against an empty selection.
            if (Fleets.Count == 0)
            {
                OurSelectedFleetsAtTheTime.Clear();
            }
        }

        /// <summary>
        /// Order does not matter: returns true when the counts differ or any item of f is missing
        /// from ff.
        /// </summary>
        private static bool AreDifferentFleets(List<T> f, List<T> ff)
        {
            if (f.Count != ff.Count)
            {
                return true;
            }

            for (var index = 0; index < f.Count; index++)
            {
                if (!ff.Contains(f[index]))
                {
                    return true;
                }
            }
            return false;
        }

        public string TimeString(T F)
        {
            if (Fleets.Contains(F))
            {
                // Shows the countdown left, 3 minus the elapsed time, which goes negative once the
                // wait has passed.
                return Fleets.Count > 0 ? Rounding.R2(3 - ChangeTime.Since) + "s" : "";
            }
            return "";
        }

        public void Reset()
        {
            ChangeTime.Unset();
            Fleets.Clear();
        }
    }
}
