/*
 * Adds a LUA receiver that marks its missile as taking LUA commands and registers itself in the
 * launch pad's list of remotes in flight. Its GPPUsed grows with missile size. When refire
 * self-destruct is on, it keeps the number of airborne remotes from exceeding the pad's tube count
 * by detonating the oldest one.
 */
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileLuaReceiver : MissileWirelessGuidanceComponent
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.LUARECEIVER;

        static MissileLuaReceiver()
        {
            _locFile = Loc.GetFile("Missile_LuaReceiver");
        }

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.FuelAndControl;
            }
        }

        public override string Name
        {
            get
            {
                return _locFile.Get("SpecialName", "LUA receiver", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "The LUA receiver is required to receive commands from the LUA Box via the LUA Transceiver attached to the launch pad that this missile was fired from. Without this component those commands will do nothing.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile lua receiver";
            }
        }

        public override float HealthModifier
        {
            get
            {
                return 0.1f;
            }
        }

        public MissileLuaReceiver(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
            // GPPUsed is BaseRemoteGPP times 6 to the power (log2(2 x scale) - 1). Scale 1 gives
            // the base value, scale 2 gives six times it, and scale 0.5 gives a sixth.
            this.GPPUsed = MissileConstants.BaseRemoteGPP * Mathf.Pow(6f, Mathf.Log(2f * this.Size.Scale, 2f) - 1f);
        }

        protected override void AffectMissileFlowDown()
        {
            this.Missile.HasLuaReceiver = true;
            this.Missile.LaunchPad.RemotesInAir.Add(this);
            // At most one remote is removed per call. With 4 tubes, adding a fifth makes the count
            // 5, which is above 4, so index 0 is exploded; this method appends each new remote at
            // the end of the list.
            if (base.SelfDestructOnRefires && this.Missile.LaunchPad.RemotesInAir.Count > this.Missile.LaunchPad.MissileTubes.Count)
            {
                MissileWirelessGuidanceComponent missileWirelessGuidanceComponent = this.Missile.LaunchPad.RemotesInAir[0];
                this.Missile.LaunchPad.RemotesInAir.RemoveAt(0);
                missileWirelessGuidanceComponent.Missile.ExplosionHandler.ExplodeNow();
            }
        }
    }
}
