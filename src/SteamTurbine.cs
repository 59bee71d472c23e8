/*
 * Turbine segment block that adds blades, friction and kinetic capacity to one of its generator's
 * two bodies as feelers pass through it. It also links that body to the steam source at the
 * segment's open end. A pipe or a valve side becomes the body's Connection, while a boiler becomes
 * its DirectConnection and marks standalone flow. The block also supplies tooltip, tech info and a
 * stats window.
 */
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Blocks.SteamEngines.Valves;


public class SteamTurbine : BlockComponent<SteamTurbineNode, SteamTurbineFeeler, SteamTurbineConnectedTypeInfo>, IBlockWithSteamStats
{
    public static ILocFile _locFile = Loc.GetFile("Steam_Turbine");
    protected bool IsFront;
    public SteamPartType PartType => SteamPartType.Turbine;
    public SteamStats Stats { get; set; }
    public SteamSize Size { get; protected set; }
    protected override int ConnectionType => 0;

    public override void ItemSet()
    {
        // The diameter comes from the item's y dimension.
        Size = SteamSize.GetByDiameter(item.SizeInfo.Dimensions.y);
    }

    public override void FeelerFlowDown(SteamTurbineFeeler feeler)
    {
        base.FeelerFlowDown(feeler);
        var body = feeler.Node.TurbineBodyForLocalDirection(feeler.ArrayDirection);
        // Remembers which body this segment fed, so the tooltip shows that body.
        IsFront = body == Node.FrontBody;

        // Each segment adds one friction part plus its size's blade count and maximum kinetic; the
        // body's AfterFeelers turns these sums into live values.
        body.FeelerFriction++;
        body.FeelerBlades += Size.TurbineBladeCount;
        body.FeelerMaxKinetic += Size.TurbineMaxKinetic;
    }

    protected override bool CheckAccessToFeeler(SteamTurbineFeeler Feeler)
    {
        // A feeler passes only into segments whose size scale matches the generator's.
        return base.CheckAccessToFeeler(Feeler) && Feeler.Node.GoverningBlock.Size.Scale == Size.Scale;
    }

    protected override void OtherNodeNetworkFound(BlockComponentBase link, Vector3i pointToCheck, Vector3i arrayDirection,
        Vector3i localDirection)
    {
        if (link is SteamPipe pipe && pipe.AccessibleFromArrayDirection(arrayDirection, false))
        {
            var thisBody = Node.TurbineBodyForLocalDirection(arrayDirection);
            pipe.Node.Consumers.Add(thisBody);
            thisBody.Connection = pipe.Node;
        }
        else if (link is SteamValve valve && valve.AccessibleFromArrayDirection(arrayDirection, false))
        {
            var thisBody = Node.TurbineBodyForLocalDirection(arrayDirection);
            // When AttachConsumer returns true the body's Connection is the valve node's back
            // collection, otherwise its front collection.
            var isFront = valve.AttachConsumer(thisBody, arrayDirection);
            thisBody.Connection = isFront ? valve.Node.BackCollection : valve.Node.FrontCollection;
        }
        else if (link is SteamBoiler boiler && boiler.AccessibleFromArrayDirection(arrayDirection, false) && boiler.Node != null)
        {
            var thisBody = Node.TurbineBodyForLocalDirection(arrayDirection);
            // The boiler lists the body among its connections, so stats attachment from the boiler
            // reaches it.
            boiler.Node.Connections.Add(thisBody);
            thisBody.DirectConnection = boiler.Node?.StorageModule;
            thisBody.HasStandaloneFlow = true;
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        return base.GetTechInfo().AddSpec(_locFile.Get("Turbine_BladeCount", "Turbine blades", true), Size.TurbineBladeCount);
    }

    public override void Secondary(Transform T)
    {
        if(Stats != null)
            new SteamStatStandaloneUi(Stats).ActivateGui(GuiActivateType.Spawn);
    }
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Node?.GoverningBlock.Stats),
            item.Description.ToString());

        if (Node == null)
        {
            tip.InfoOnly = true;
            return;
        }

        SteamSharedUiHelper.AppendTurbineBodyData(tip, IsFront ? Node.FrontBody : Node.BackBody);
        SteamSharedUiHelper.AppendQToSteamStatPrompt(tip);
    }
}
