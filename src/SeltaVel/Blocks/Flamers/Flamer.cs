using SeltaVel.Common.Controls;
using UnityEngine;

namespace SeltaVel.Blocks.Flamers
{
    /// <summary>
    /// The governing block of a flamer network. Components attach to the FlamerNode it owns.
    /// </summary>
    public class Flamer : Block, IGoverningBlock<FlamerNode>
    {
        // Properties -----------------------------------------------------------
        public INode NodeInterface => this.Node;

        public FlamerNode Node { get; set; }
    }	

    /// <summary>
	/// Base Flamer component (nozzels, tanks, pipes, and compressors)
	/// </summary>
	public abstract class FlamerComponent : BlockComponent<FlamerNode, FlamerFeeler, FlamerConnectedTypeInfo>
	{
	}	
}
