/*
 * A storage node with its steam stats connections and its storage module.
 */
using System.Collections.Generic;

public interface ISteamStorageNode
{
	List<ISteamStatsConnector> Connections { get; }

	SteamStorageModule StorageModule { get; }
}
