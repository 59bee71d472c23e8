using SeltaVel.Blocks;
using SeltaVel.Blocks.DataTypes.EnginesSet;
using SeltaVel.Blocks.DataTypes.EnginesSet.Childrens.EnginesBlocks;
using SeltaVel.Blocks.DataTypes.MovingParts;
using SeltaVel.GameModes;
using SeltaVel.GameModes.Leader;
using SeltaVel.Ftd.Constructs.Modules.Main.Blocks;
using SeltaVel.ModdedSurvival.GameConsoles;
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Common.SurgeProtection;
using SeltaVel.Ftd.Avatar.Environment;
using SeltaVel.Core.Timing;
using SeltaVel.Blocks.DataTypes.AvatarTeleporter;

/// <summary>
/// Block with no behaviour of its own beyond what it inherits from Block.
/// </summary>
public class SurgeProtector : Block
{
}
