/*
 * Utility part that links the missile to a missile winch. When the component is attached, it takes
 * a free winch from the launch pad and creates a harpoon that follows the missile's transform.
 * Contact then fastens that harpoon to a block on an enemy construct and marks it ready. The
 * cable-length parameter's range comes from the missile size.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Physics;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileHarpoon:MissileComponent
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.Harpoon;

        /// <summary>
        /// Stays null when there is no missile node or no free winch, and Contact then does
        /// nothing.
        /// </summary>
        private ProjectileBorneHarpoon _harpoon;

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Utility;
            }
        }

        public static ILocFile _locFile;

        public override string Name => _locFile.Get("SpecialName", "Harpoon");

        public override string Description => _locFile.Get("SpecialDescription", "Harpoon and some cabling. Works with the missile winch block to attach on to targets and winch them in.");


        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile harpoon";
            }
        }

        public override float HealthModifier
        {
            get
            {
                return 1f;
            }
        }

        /// <summary>
        /// Parameter 0, the only one this part registers.
        /// </summary>
        public float CableLength
        {
            get { return parameters[0].Value; }
        }

        static MissileHarpoon()
        {
            _locFile = Loc.GetFile("Missile_Harpoon");
        }


        public MissileHarpoon(MissileSize size, UIParameterBag bag):base(size, bag)
        {
            // The limit is half of Scale × BaseHarpoonLength and the minimum is a tenth of that;
            // e.g. Scale 2 with a base length of 100 gives limit 100 and minimum 10.
            var limit = Size.Scale*MissileConstants.BaseHarpoonLength*0.5f;
            var min = limit*0.1f;
            parameters.Add(_locFile.Get("Param_CableLength", "Cable length"), _locFile.Get("Param_CableLength_Desc", "The length of cable supplied by the harpoon itself"), min, limit, limit, 1f, _locFile.Get("Param_CableLength_Format", "{0}m"));
        }
        protected override void AffectMissileFlowDown()
        {
            // Without a node there is no main construct to give the harpoon, so no winch is
            // claimed.
            if (Missile.MissileNode == null)
	            return;
            MissileWinch winch = Missile.LaunchPad.GetFreeWinch();
            if (winch == null)
	            return;
            // The cable length and width passed here come from the blueprint and its size, not
            // from this part's CableLength parameter.
            _harpoon = ProjectileBorneHarpoonManager.Instance.NewHarpoon(winch, Missile.MissileNode.MainConstruct, new PositionReturnTransform(Missile.transform), Missile.Blueprint.CableLength, Missile.Blueprint.Size.CableWidth);
            // Registers the harpoon with the winch together with the missile that carries it.
            winch.NewHarpoon(_harpoon, Missile);
        }
        public void Contact(IMainConstructBlock construct, Block block)
        {
            // Attaches only while a valid harpoon exists and the struck construct is on another
            // team.
            if (_harpoon != null && _harpoon.Valid && construct.GetTeam() != Missile.Team)
            {
                _harpoon.fnHarpoonConnection = new PositionReturnBlock(block);
                _harpoon.HarpoonConstructable = construct;
                _harpoon.AttachedAndReadyToUse = true;
            }
        }
    }
}
