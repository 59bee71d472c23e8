/*
 * Set manager for heart stone nodes. The constructor hooks a refresh to a change listener, and
 * MakeNode and MakeFeeler supply this set's node and feeler instances.
 */
using System;
using SeltaVel.Core.Collections;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Heartstones
{
	public class HeartStoneNodeSet : GovernedSetManager<HeartStoneNode, HeartStoneFeeler, HeartStoneConnectedTypeInfo, HeartStone>
	{
		public HeartStoneNodeSet(MainConstruct C) : base(C)
		{
			base.HookUpRefreshFunctionToAChangeListener(new Guid("aeca0092-ebd6-4d46-8f28-3fddbc882efb"), 1f);
		}

		public override HeartStoneNode MakeNode(AllConstruct C, HeartStone B)
		{
			return new HeartStoneNode(C, B);
		}

		public override HeartStoneFeeler MakeFeeler(HeartStoneNode node)
		{
			return new HeartStoneFeeler(node);
		}
	}
}
