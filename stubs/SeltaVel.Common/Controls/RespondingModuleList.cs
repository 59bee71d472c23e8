// Replacement for the framework's list of a construct's responding modules, written from the callers of IControlRestricted.RespondingModules.
using System.Collections.Generic;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// The responding modules registered with a construct's controls.
	/// </summary>
	public class RespondingModuleList : List<RespondingModule>
	{
		/// <summary>
		/// Adds the modules when add is true, else removes them; a module is never held twice.
		/// </summary>
		public void AddRemove(bool add, params RespondingModule[] modules)
		{
			foreach (RespondingModule module in modules)
			{
				if (module == null)
				{
					continue;
				}
				if (add)
				{
					if (!Contains(module))
					{
						Add(module);
					}
				}
				else
				{
					Remove(module);
				}
			}
		}
	}
}
