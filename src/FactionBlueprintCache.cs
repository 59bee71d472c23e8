/*
 * Caches the loaded blueprints of faction designs in a static dictionary shared by every instance.
 * ReadyTheCache loads the blueprint file on a second thread and stores the result when it is
 * dispatched back. Until then, CheckCache returns null for that faction.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Ftd.Planets.Factions.Designs;

public class FactionBlueprintCache
{
	public void ReadyTheCache(FactionObjectId id)
	{
		// The key is only added when the load finishes, so a second call before then starts
		// another load.
		if (!_dictionary.ContainsKey(id))
		{
			var designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(id);
			var blueprintFile = designOfFaction.GetBlueprintFile(true);
			SecondThread.Instance.SecondThreadThenDispatch(() => blueprintFile.Load(true),
				delegate(Blueprint BP) { _dictionary[id] = BP; });
			AdvLogger.LogEvent("Added a blueprint cache for " + designOfFaction.Name);
		}
	}

	public Blueprint CheckCache(FactionObjectId id)
	{
		_dictionary.TryGetValue(id, out var result);
		if (result != null)
		{
			AdvLogger.LogEvent("Returning the blueprint cache for " + id.Design().Name);
		}

		return result;
	}

	private static readonly Dictionary<FactionObjectId, Blueprint> _dictionary = new();
}
