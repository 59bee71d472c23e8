/*
 * Applies a stored network view id to a construct's MP component, skipping this when unit testing
 * or when the id is unassigned.
 */
using SeltaVel.Core;
using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
	public class SetNvid : INetworkViewSetting
	{
		private readonly NetworkViewID _nvid;

		public SetNvid(NetworkViewID nvid) => this._nvid = nvid;

		public void Run(MainConstruct construct)
		{
			if (Constants.Get.IsUnitTesting || !(this._nvid != NetworkViewID.unassigned))
				return;
			construct.MP.SetNvid(this._nvid);
		}
	}
}
