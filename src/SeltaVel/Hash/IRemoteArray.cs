/*
 * Asynchronously hashes an index range, optionally reversed, or fetches a subarray.
 */
using System.Threading.Tasks;

namespace SeltaVel.Hash
{
	public interface IRemoteArray
	{
		Task<int> HashAsync(int start, int end, bool reverse = false);
		Task<byte[]> GetSubarray(int fromLeft, int fromRight);
	}
}
