/*
 * Base component for steam storage parts. While the feeler passes, each part adds its capacity to
 * the node's storage module and, once only, restores its saved pressure as steam. It links its
 * node to neighbouring pipes and valves as a provider, and also as a consumer unless it is a
 * boiler. Destruction or separation empties the module.
 */
using System.Linq;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Types;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Blocks.SteamEngines.Valves;

public abstract class SteamStorageNodeComponent<TNode, TFeeler, TConnectedType> : BlockComponent<TNode, TFeeler, TConnectedType>, IBlockWithSteamStats, IBlock, IAlive, IFlagState where TNode : NodeAbstract, ISteamStorageNode where TFeeler : GenericFeeler<TNode> where TConnectedType : ConnectedTypeInfo, new()
{
    public static ILocFile _locFile = Loc.GetFile("Steam_StorageNodeComponent");
    protected SteamStorageModule StorageModule { get; set; }
    protected abstract float ComponentSteamCapacity { get; }
    protected SteamSize Size { get; set; }
    protected SteamStorageData StorageData { get; set; } = new SteamStorageData(52u);
    public SteamStats Stats { get; set; }
    public virtual SteamPartType PartType => SteamPartType.Tank;
    protected bool WasLoaded { get; set; }

    public override void ItemSet()
    {
        // The steam size is chosen from the block's y dimension, which is treated as the diameter.
        Size = SteamSize.GetByDiameter(item.SizeInfo.Dimensions.y);
    }

    /// <summary>
    /// Runs on every pass of the feeler. Capacity is added each time, but the saved pressure is
    /// restored only on the first pass.
    /// </summary>
    public override void FeelerFlowDown(TFeeler feeler)
    {
        StorageModule = feeler.Node.StorageModule;
        StorageData.Storage = StorageModule;
        StorageModule.NewCapacity += ComponentSteamCapacity;
        if (!WasLoaded)
        {
            // Example: a capacity of 100 and a saved pressure of 5 add 50 steam, so 10 counts as
            // full.
            StorageModule.Amount += ComponentSteamCapacity * (float)StorageData.SavedPressure / 10f;
            WasLoaded = true;
        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.KilledOrSeparated)
        {
            // The module may still be null if no feeler has reached this part.
            StorageModule?.SetAmount(0f);
        }
    }

    /// <summary>
    /// Each pipe or valve reachable from this direction is linked once. A boiler only supplies
    /// steam, while other parts also take it back.
    /// </summary>
    protected override void OtherNodeNetworkFound(BlockComponentBase link, Vector3i pointToCheck, Vector3i arrayDirection, Vector3i localDirection)
    {
        if (link is SteamPipe && ((SteamPipe)link).AccessibleFromArrayDirection(arrayDirection))
        {
            // The Contains check stops a node that is reached again from another cell from being
            // registered twice.
            if (!Node.Connections.Contains(((SteamPipe)link).Node))
            {
                Node.Connections.Add(((SteamPipe)link).Node);
                ((SteamPipe)link).Node.Providers.Add(Node.StorageModule);
                if (PartType != SteamPartType.Boiler)
                {
                    ((SteamPipe)link).Node.Consumers.Add(Node.StorageModule);
                }
            }
        }
        else if (link is SteamValve && ((SteamValve)link).AccessibleFromArrayDirection(arrayDirection))
        {
            if (!Node.Connections.Contains(((SteamValve)link).Node))
            {
                Node.Connections.Add(((SteamValve)link).Node);
                ((SteamValve)link).AttachProvider(Node.StorageModule, arrayDirection);
                if (PartType != SteamPartType.Boiler)
                {
                    ((SteamValve)link).AttachConsumer(Node.StorageModule, arrayDirection);
                }
            }
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        return base.GetTechInfo().AddSpec(_locFile.Get("TechInfo_SteamCapacity", "Steam capacity"), ComponentSteamCapacity);
    }
}
