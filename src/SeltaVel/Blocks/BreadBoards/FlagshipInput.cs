/*
 * Reports the fleet flagship's presence and its position relative to this vehicle on four outputs.
 * Run looks up the flagship each time it is called and, if one exists other than this vehicle,
 * writes 1 to output 0 and fills outputs 1 to 3 from a target-position calculation; otherwise it
 * assigns 0. DescribeOutput and DescribeOutputLink give the text for those same four indices.
 */
using System;
using SeltaVel.Common.Circuits;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Blocks.BreadBoards
{
    [LocalBoardComponentScraped("###Breadboards_FlagshipInput.Attribute_FlagshipInfo", "Flagship info", "Provides info regarding the flagship of the fleet this vehicle is in.")]
    public class FlagshipInput : BreadboardModuleInput
    {
        public static ILocFile _locFile = Loc.GetFile("Breadboards_FlagshipInput");
        public override Guid ComponentTypeId { get; } = new Guid("95f0717e-1b2d-4885-a0f6-8d229d4d3d60");

        public FlagshipInput()
        {
            // Creates the four outputs whose indices 0 to 3 match the cases in DescribeOutput,
            // DescribeOutputLink and Run.
            base.CreateOutput(false);
            base.CreateOutput(false);
            base.CreateOutput(false);
            base.CreateOutput(false);
            base.Height.AlterDefault(40f);
            base.Width.AlterDefault(75f);
        }

        public override string DescribeOutput(int i)
        {
            if (i == 0)
                return FlagshipInput._locFile.Get("Return_OtherFlagship", "Is there a flagship other than this vehicle? 1 if there is, otherwise 0");
            
            if (i == 1)
                return FlagshipInput._locFile.Get("Return_FlagshipDistance", "Flagship distance [m]");
            
            if (i == 2)
                return FlagshipInput._locFile.Get("Return_FlagshipAltitude", "Flagship altitude [m]");
            
            if (i == 3)
                return FlagshipInput._locFile.Get("Return_FlagshipBearingRelative", "Flagship bearing relative to own vehicle [degrees]");

            // Any index other than 0 to 3 falls through to this text.
            return FlagshipInput._locFile.Get("Return_NotYetAssigned", "Not yet assigned to anything- always zero for now");
        }

        public override string DescribeOutputLink(int i)
        {
            if (i == 0)
                return FlagshipInput._locFile.Get("Return_1IfThereIs", "1 if there is, otherwise 0");
            
            if (i == 1)
                return FlagshipInput._locFile.Get("Return_FlagshipDistance", "Flagship distance [m]");
            
            if (i == 2)
                return FlagshipInput._locFile.Get("Return_FlagshipAltitude", "Flagship altitude [m]");
            
            if (i == 3)
                return FlagshipInput._locFile.Get("Return_FlagshipBearing", "Flagship bearing [degrees]");

            return FlagshipInput._locFile.Get("Return_NotYetAssigned", "Not yet assigned to anything- always zero for now");
        }

        public override string Description => FlagshipInput._locFile.Get("Return_Description", "Provides the existence, distance and altitude for this fleet's flagship.");

        public override bool Run()
        {
            // The flagship is looked up anew on each Run, so a change of flagship shows up on the
            // next Run.
            MainConstruct mainConstruct = this._construct.GetFleet().flagShip.C;
            // Being the flagship itself counts as no other flagship, so output 0 reads 0 on that
            // vehicle.
            if (mainConstruct != null && mainConstruct != this._construct)
            {
                // Computes range, position and azimuth of the flagship's SafePosition and Velocity
                // as seen from this construct; output 2 takes the y of that position as altitude.
                SeltaVel.Ai.Targetting.TargetPositionInfo targetPositionInfoForThisPoint = this._construct.GetTargetPositionInfoForThisPoint(mainConstruct.SafePosition, mainConstruct.Velocity, false);
                this.AOutputs[0].SetValue<float>(1f);
                this.AOutputs[1].SetValue<float>(targetPositionInfoForThisPoint.Range);
                this.AOutputs[2].SetValue<float>(targetPositionInfoForThisPoint.Position.y);
                this.AOutputs[3].SetValue<float>(targetPositionInfoForThisPoint.Azimuth);
            }
            else
                this.AssignToOutputs(0f);
            return true;
        }

        public override int MaxOutputs => 5;

        public override int MinOutputs => 5;

        public override string GetString()
        {
            return FlagshipInput._locFile.Get("Return_Flagship", "Flagship");
        }
    }
}
