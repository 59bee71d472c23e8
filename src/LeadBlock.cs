using SeltaVel.Ai.DefenceOverriding;
using SeltaVel.Blocks;
using SeltaVel.Blocks.Effectors.Effectors;
using SeltaVel.Common.Bridges;
using SeltaVel.Commons.Timing.Legacy;
using SeltaVel.Core.Block_Properties;
using SeltaVel.Core.BlockStartInfoSystem;
using SeltaVel.Core.Constructs.Resources;
using SeltaVel.Core.Helpers;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Tips.ToolTipApi;
using UnityEngine;

/// <summary>
/// Carries no behaviour of its own; everything comes from Block, so every override it needs must be
/// added here.
/// </summary>
public class LeadBlock : Block
{
}
