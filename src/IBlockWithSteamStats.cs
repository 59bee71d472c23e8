/*
 * Block contract exposing settable SteamStats and a read-only SteamPartType.
 */
using SeltaVel.Common.StatusChecking;

public interface IBlockWithSteamStats : IBlock, IAlive, IFlagState
{
    SteamStats Stats {get;set;}
    SteamPartType PartType{get;}
}
