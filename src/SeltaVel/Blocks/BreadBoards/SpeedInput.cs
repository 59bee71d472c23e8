/*
 * Breadboard input that reads the construct's speed in m/s and hands it to its outputs on every
 * Run, and also shows it rounded as the component's label. The speed source is chosen by
 * SpeedType.
 */
using System;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Common.Circuits;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Common.Circuits.Ui;
using Interpretters = SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Blocks.BreadBoards
{
    [LocalBoardComponentScraped("###Breadboards_SpeedInput.Attribute_Speed", "Speed", "Outputs the vehicle's speed")]
    public class SpeedInput : BreadboardModuleInput
    {
        public static ILocFile _locFile = Localisation.Loc.GetFile("Breadboards_SpeedInput");

        /// <summary>
        /// Returns a fixed GUID.
        /// </summary>
        public override Guid ComponentTypeId => new("c8f64443-b81f-4b75-8105-18cd6e453539");
        public override string Description => _locFile.Get("String_Description", "Outputs the speed of the vehicle to all connected outputs.");

        #region Vars
        [LocalVariableScraped(0, "###Breadboards_SpeedInput.Attribute_SpeedType", "Speed type", "")]
        public Var<SpeedGaugeType> SpeedType { get; set; } = new(SpeedGaugeType.Total);
        #endregion

        public SpeedInput()
        {
            Width.AlterDefault(50);
            CreateOutput();
        }

        public override string GetString()
        {
            return _locFile.Format("Return_MS", "{0}m/s", Rounding.R0(Speed()));
        }

        public override string DescribeOutput(int i)
        {
            return _locFile.Get("Return_VehicleSpeedIsOutput", "The vehicle speed is output here in m/s");
        }

        public override string DescribeOutputLink(int index)
        {
            return _locFile.Get("Return_OurSpeed", "Our speed [m/s]");
        }

        public override bool Run()
        {
            AssignToOutputs(Speed());
            return true;
        }

        /// <summary>
        /// Returns 0 when the module has no construct. Otherwise only SpeedGaugeType.Total is
        /// handled, giving the velocity magnitude from the construct's part physics.
        /// </summary>
        private float Speed()
        {
            if (_construct == null) return 0;

            var toReturn = 0f;
            switch ((SpeedGaugeType)this.SpeedType)
            {
                case SpeedGaugeType.Total:
                    toReturn = _construct.PartPhysics.Velocities.VelocityMagnitude;
                    break;

                default:
                    // Any SpeedType value other than Total throws ArgumentOutOfRangeException, and
                    // this happens both in Run and in GetString.
                    throw new ArgumentOutOfRangeException();
            }

            return toReturn;
        }

        public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
        {
            base.PopulateStandardSegment(segment, displayer);
            CreateAddOutputButton(segment, displayer);
        }

        /// <summary>
        /// Between 1 and 5 outputs are allowed. CreateAddOutputButton lets the user add more up to
        /// this limit.
        /// </summary>
        public override int MaxOutputs => 5;
        public override int MinOutputs => 1;
    }
}
