/*
 * Base for steam pipe blocks on SteamPipeNode networks, carrying their shared stats and a part
 * kind that defaults to Pipe.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Interfaces;
using SeltaVel.Ui.Consoles;

public abstract class SteamPipingComponent : BlockComponent<SteamPipeNode, SteamPipeFeeler, SteamPipeConnectedTypeInfo>, IBlockWithSteamStats, IAlive, IFlagState
{
    public SteamStats Stats { get; set; }

    public virtual SteamPartType PartType
    {
        get
        {
            return SteamPartType.Pipe;
        }
    }
}
