/*
 * Issues hash and subarray requests for one blueprint array of a force over RPC and turns the
 * replies into awaitable results. Each request takes a number from a counter shared by all
 * instances, registers a TaskCompletionSource under it and sends the number with the RPC. The
 * static callbacks complete the matching source when the reply arrives. RemoteArrayDummy answers
 * the same interface from a local array.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer;
using NetworkCommunication = SeltaVel.Ftd.Multiplayer.NetworkCommunication;

namespace SeltaVel.Hash
{
    public class RemoteArray : IRemoteArray
    {
        private static readonly ConcurrentDictionary<int, TaskCompletionSource<int>> _hashTasks = new ConcurrentDictionary<int, TaskCompletionSource<int>>();
        private static readonly ConcurrentDictionary<int, TaskCompletionSource<byte[]>> _queryTasks = new ConcurrentDictionary<int, TaskCompletionSource<byte[]>>();
        /// <summary>
        /// Incremented with Interlocked, so request numbers are unique across both dictionaries and
        /// across threads.
        /// </summary>
        private static int _iteration;

        private readonly int _forceId;
        private readonly BpArray _arrayId;
        /// <summary>
        /// 100 000 ms, a 100 second wait per request.
        /// </summary>
        private const int _timeOutMs = 100*1000;

        public static void HashCallback(int id, int hash)
        {
            // Replies whose number is no longer pending, such as after a timeout or a repeated
            // reply, are ignored. TryRemove lets only one callback take a given source.
            if (!_hashTasks.TryRemove(id, out var src))
                return;
            src.SetResult(hash);
        }

        public static void SubarrayCallback(int id, byte[] result)
        {
            if (!_queryTasks.TryRemove(id, out var src))
                return;
            src.SetResult(result);
        }


        public RemoteArray(int forceId, BpArray arrayId)
        {
            _forceId = forceId;
            _arrayId = arrayId;
        }

        public async Task<int> HashAsync(int start, int end, bool reverse = false)
        {
            var iteration = Interlocked.Increment(ref _iteration);
            var source = new TaskCompletionSource<int>();
            // The source is registered before AddRpc, so it can be found even if the reply comes
            // back at once.
            _hashTasks[iteration] = source;
            Console.WriteLine($"Request {iteration} for hash sent.     forceId: {_forceId}, arrayId: {_arrayId}, start: {start}, end: {end}, reverse: {reverse}");
            Coms.AddRpc(new RpcRequest(n => NetworkCommunication.ClientOutgoingRpcs.GetBlueprintHash(n, _forceId, (int) _arrayId, start, end, reverse, iteration)));
            var ct = new CancellationTokenSource();
            if (await Task.WhenAny(Task.Delay(_timeOutMs, ct.Token), source.Task).ConfigureAwait(false) == source.Task)
            {
                Console.WriteLine($"Request {iteration} for hash finished. forceId: {_forceId}, arrayId: {_arrayId}, start: {start}, end: {end}, reverse: {reverse}");
                // Cancelling stops the pending delay timer once the reply has won.
                ct.Cancel();
                return await source.Task;
            }

            // On timeout the source is cancelled and unregistered, then a TimeoutException goes to
            // the caller.
            source.SetCanceled();
            _hashTasks.TryRemove(iteration, out var _);
            throw new TimeoutException($"Request {iteration} for hash timeout! forceId: {_forceId}, arrayId: {_arrayId}, start: {start}, end: {end}, reverse: {reverse}");
        }

        /// <summary>
        /// Follows the same request pattern as HashAsync, but the reply is the serialised middle of
        /// the array, leaving fromLeft items at the start and fromRight items at the end.
        /// </summary>
        public async Task<byte[]> GetSubarray(int fromLeft, int fromRight)
        {
            var iteration = Interlocked.Increment(ref _iteration);
            var source = new TaskCompletionSource<byte[]>();
            _queryTasks[iteration] = source;
            Console.WriteLine($"Request {iteration} for subarray sent.     forceId: {_forceId}, arrayId: {_arrayId}, fromLeft: {fromLeft}, fromRight: {fromRight}");
            Coms.AddRpc(new RpcRequest(n => NetworkCommunication.ClientOutgoingRpcs.GetBlueprintSubarray(n, _forceId, (int) _arrayId, fromLeft, fromRight, iteration)));
            var ct = new CancellationTokenSource();
            if (await Task.WhenAny(Task.Delay(_timeOutMs, ct.Token), source.Task).ConfigureAwait(false) == source.Task)
            {
                Console.WriteLine($"Request {iteration} for subarray finished. forceId: {_forceId}, arrayId: {_arrayId}, fromLeft: {fromLeft}, fromRight: {fromRight}");
                ct.Cancel();
                return await source.Task;
            }

            source.SetCanceled();
            _queryTasks.TryRemove(iteration, out var _);
            throw new TimeoutException($"Request {iteration} for subarray timeout! forceId: {_forceId}, arrayId: {_arrayId}, fromLeft: {fromLeft}, fromRight: {fromRight}");
        }
    }

    public class RemoteArrayDummy<T> : IRemoteArray
    {
        private readonly T[] _array;

        public RemoteArrayDummy(T[] array)
        {
            _array = array;
        }
        public Task<int> HashAsync(int start, int end, bool reverse = false)
        {
            // Uses the same Hashing.Hash as ArrayDiff, so local and dummy hashes agree whenever
            // the contents agree.
            return Task.FromResult(Core.Help.Hashing.Hash(_array, start, end, reverse));
        }

        public Task<byte[]> GetSubarray(int fromLeft, int fromRight)
        {
            // Returns the middle items. For example, length 10 with fromLeft 2 and fromRight 3
            // gives the five items at indices 2 to 6, serialised with BinaryFormatHelper as the
            // repair methods expect.
            var length = _array.Length - fromLeft - fromRight;
            var result = new T[length];
            for (var i = 0; i < length; i++)
                result[i] = _array[i + fromLeft];
            return Task.FromResult(Core.Serialisation.BinaryFormatting.BinaryFormatHelper.ToBytes(result));
        }
    }
}
