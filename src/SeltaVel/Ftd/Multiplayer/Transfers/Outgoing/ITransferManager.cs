/*
 * Supplies the file sources for a transfer as an enumerable sequence.
 */
using System.Collections.Generic;
using SeltaVel.Core.FilesAndFolders;

namespace SeltaVel.Ftd.Multiplayer.Transfers.Outgoing
{
	public interface ITransferManager
	{
		IEnumerable<IFileSource> GetFileSources();
	}
}
