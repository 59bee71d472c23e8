/*
 * Runs a crank that rides on a gearbox's output shaft. CheckAccessToFeeler records the feeler
 * node's governor type and accepts only a Gearbox, and CheckStatus later uses that recorded type
 * to report cranks placed on a transmission or motor. ComponentStart builds the moving part.
 * FeelerFlowDown numbers each crank from the node's counter, binds the moving part to that node
 * and turns the crank's chunk a quarter turn per index. Unlatch unbinds it, and StateChanged
 * registers or unregisters the part with the construct's restricted moving parts.
 */
using SeltaVel.Blocks;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Effects;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.Core.Help;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;

public class SteamCrankCrank : SteamCrankRotatingComponent
{
    public static ILocFile _locFile;
    protected SteamPartType ShaftType;

    private MovingPart _movingPart;
    public int CrankIndex;

    protected override int ConnectionType
    {
        get
        {
            return 0;
        }
    }

    public override SteamPartType PartType
    {
        get
        {
            return SteamPartType.Crank;
        }
    }

    protected override float RpmLossFactor
    {
        get
        {
            return 1f;
        }
    }

    public float CrankLength
    {
        get;
        private set;
    } = 1f;

    public override void ItemSet()
    {
        base.ItemSet();

        // Overwrites the initial 1f with the item's CrankLength variable, using 0f as the
        // fallback.
        CrankLength = this.item.Code.Variables.GetFloat("CrankLength", 0f);
    }

    public override void ComponentStart()
    {
        this.CarryThisWithUs(0, (LevelOfDetail)1);
        // The moving part must exist before FeelerFlowDown or Unlatch hand it to AssignANode.
        this._movingPart = FinaliseTheMovingPart(this);
    }

    public override void FeelerFlowDown(SteamCrankFeeler feeler)
    {
        base.FeelerFlowDown(feeler);
        // Post-increment: the first crank on a node gets index 0 and leaves the counter at 1, and
        // the next crank gets 1.
        this.CrankIndex = this.Node.CrankIndex++;
        feeler.LastCrank = this;
        AssignANode(this._movingPart, feeler.Node);
        // Index 0 gives 0°, 1 gives 90°, 2 gives 180° and 3 gives 270°. Index 4 wraps back to the
        // same pose as 0.
        this.ChunkStuff.ConfigureForOffsetFromAxisOfRotation(this.LocalForward, Quaternion.Euler(0f, 0f, (float)(90 * this.CrankIndex)), true);
    }

    public override void Unlatch()
    {
        base.Unlatch();
        AssignANode(this._movingPart, (SteamCrankNode)null);
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        base.TagFeelerConnectRules(feeler);
        // Feelers facing forward or back get no-connection rule 1, and every other direction gets
        // rule 0.
        if (feeler.LocalOutDirection == Vector3i.forward || feeler.LocalOutDirection == Vector3i.back)
            feeler.SetNoConnection(1);
        else
            feeler.SetNoConnection(0);
    }

    protected override bool CheckAccessToFeeler(SteamCrankFeeler feeler)
    {
        // ShaftType is stored even when access is refused, so CheckStatus can still explain why.
        // feeler.Node is read without a null check.
        this.ShaftType = feeler.Node.GovernorType;
        if (this.ShaftType == SteamPartType.Gearbox)
            return base.CheckAccessToFeeler(feeler);
        return false;
    }

    public override void InspectFeelerBeforeDirection(SteamCrankFeeler feeler, Vector3i localDirection, int index, int positionIndex)
    {
        feeler.LastCrank = this;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        this.GetConstructableOrSubConstructable().MovingPartsRestricted.RegUnRegPart((IMovingPart)this._movingPart, change);
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        // Uses the type recorded by the last CheckAccessToFeeler. The base status check runs only
        // when the shaft is neither a transmission nor a motor.
        if (this.ShaftType == SteamPartType.Transmission)
            updater.FlagError((IFlagState)this, SteamCrankCrank._locFile.Get("Error_CrankOnTransmission", "Cranking the transmission's output shaft would break the transmission!", true));
        else if (this.ShaftType == SteamPartType.Motor)
            updater.FlagError((IFlagState)this, SteamCrankCrank._locFile.Get("Error_CrankOnMotor", "Cranking an electric motor's output shaft would break the motor!", true));
        else
            base.CheckStatus(updater);
    }

    static SteamCrankCrank()
    {
        SteamCrankCrank._locFile = Loc.GetFile("Steam_Crank");
    }
}
