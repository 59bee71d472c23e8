// Stand-in for Steamworks.NET's CallResult, written from its callers: Steam is not running here.
using System;

namespace Steamworks
{
	/// <summary>
	/// Waits for the answer to one Steam call. With Steam not running no call is ever answered, so
	/// the handler it keeps is never called.
	/// </summary>
	public sealed class CallResult<T> : IDisposable
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private APIDispatchDelegate _func;
		private SteamAPICall_t _call = SteamAPICall_t.Invalid;

		public CallResult(APIDispatchDelegate func = null)
		{
			_func = func;
		}

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T>(func);
		}

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
			{
				_func = func;
			}
			_call = hAPICall;
		}

		public bool IsActive()
		{
			return _call != SteamAPICall_t.Invalid;
		}

		public void Cancel()
		{
			_call = SteamAPICall_t.Invalid;
		}

		public void Dispose()
		{
			Cancel();
			_func = null;
		}
	}
}
