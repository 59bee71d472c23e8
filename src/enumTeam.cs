/*
 * Teams, with player as 0 and none placed last.
 */
using System;

[Serializable]
public enum enumTeam { player, deepwaterguard, onyxwatch, whiteflayers, twinguard, lightninghoods, steelstriders, graytalons, scarletdawn, monsters, none }
