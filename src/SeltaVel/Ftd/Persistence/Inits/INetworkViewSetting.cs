using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
	/// <summary>
	/// A single operation that runs against one main construct.
	/// </summary>
	public interface INetworkViewSetting
	{
		void Run(MainConstruct construct);
	}
}
