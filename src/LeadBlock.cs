/*
 * Plain block type that adds nothing to the base Block behaviour.
 */
using SeltaVel.Blocks;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class LeadBlock : Block
{
}
