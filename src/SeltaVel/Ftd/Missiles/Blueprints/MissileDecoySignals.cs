/*
 * Presents a live missile to the sensor and targeting code as a decoy target. Its position,
 * velocity, rotation, team and id are read from the wrapped missile on each access, so they follow
 * the missile as it flies. The three public signal strength fields are set from outside, and each
 * sensor assessment builds its detection result from the strength of the matching band. The
 * visible and wireless bands always report zero strength.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Blueprints {
    public class MissileDecoySignals : I_Targetable {
        /// <summary>
        /// Loaded once by the static constructor before the first decoy is made, and shared by all
        /// instances for GetName.
        /// </summary>
        public static ILocFile _locFile;

        private Missile _missile;

        public int UniqueId {
            get =>  _missile.UniqueId ;
        }

        public bool Exists {
            get => _missile.IsAlive();
        }

        public Vector3 CentreOfMass {
            get => _missile.SafePosition;
        }

        public int Serial {
            // Folds the missile id into a range below MissileConstants.UsefulDecoyCount. Because
            // C# % keeps the sign of the dividend, a negative id gives a negative or zero serial.
            get => UniqueId % MissileConstants.UsefulDecoyCount;
        }

        public Vector3 Velocity {
            get => _missile.SafeVelocity;
        }

        public Vector3 TrueVelocity {
            get => Velocity;
        }

        public Quaternion Rotation {
            get => _missile.SafeRotation;
        }
        
        public float HeatSignalStrength = 0f;
        public float SonarSignalStrength = 0f;
        public float RadarSignalStrength = 0f;


        static MissileDecoySignals() {
            _locFile = Loc.GetFile("Missile_DecoySignals");
        }

        public MissileDecoySignals(Missile missile)
        {
            _missile = missile;
        }


        public string GetName()
        {
            // Any null link in the chain from missile to force name falls back to an empty string,
            // so a decoy with no launch pad or construct still gets a name.
            return _locFile.Format("Return_DecoyOf", "Decoy of {0}", _missile?.LaunchPad?.MainConstruct?.GetForce().Name ?? "");
        }

        public int GetNumberAliveBlocks()
        {
            // The cast truncates the summed strengths before the integer division by 3. For
            // strengths 2.9, 2.9 and 2.9 the sum 8.7 becomes 8, then 2, whereas GetHeatMetric
            // returns 2.9 for the same values.
            return (int) (HeatSignalStrength + SonarSignalStrength + RadarSignalStrength) / 3;
        }

        public ObjectId GetTeam()
        {
            return _missile.Team;
        }

        public bool GetTeamProtected()
        {
            return true;
        }

        public bool InBoundsGlobal(Vector3 p)
        {
            // No point ever counts as inside the decoy's bounds.
            return false;
        }

        public float GetHeatMetric(Vector3 positionOfSensor)
        {
            return (HeatSignalStrength + SonarSignalStrength + RadarSignalStrength) / 3f;
        }

        public IPositionReturn GetRandomChildPositionGetter()
        {
            return new PositionReturnThreadedGameObject(_missile);
        }

        public enumTargetableType GetTargetableType()
        {
            return enumTargetableType.Missile;
        }

        public Pdet AssessActiveRadar(Vector3 dir, float range, float detectionFactor)
        {
            return new Pdet(RadarSignalStrength, range, detectionFactor);
        }

        public Pdet AssessPassiveRadar(Vector3 dir, float range, float detectionFactor)
        {
            return new Pdet(RadarSignalStrength, range, detectionFactor);
        }

        public Pdet AssessActiveSonar(Vector3 dir, float range, float detectionFactor)
        {
            return new Pdet(SonarSignalStrength, range, detectionFactor);
        }

        public Pdet AssessPassiveSonar(Vector3 dir, float range, float detectionFactor)
        {
            return new Pdet(SonarSignalStrength, range, detectionFactor);
        }

        public Pdet AssessIrBand(Vector3 dir, float range, float detectionFactor)
        {
            return new Pdet(HeatSignalStrength, range, detectionFactor);
        }

        public Pdet AssessVisibleBand(Vector3 dir, float range, float detectionFactor)
        {
            return new Pdet(0, range, detectionFactor);
        }

        public Pdet AssessWirelessSnooping(Vector3 dir, float range, float detectionFactor)
        {
            return new Pdet(0, range, detectionFactor);
        }
     }
}
