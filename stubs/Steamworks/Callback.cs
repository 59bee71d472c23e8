// Stand-in for Steamworks.NET's Callback, written from its callers: Steam is not running here.
using System;

namespace Steamworks
{
	/// <summary>
	/// Listens for one kind of Steam event. With Steam not running no event comes, so the handler
	/// it keeps is never called.
	/// </summary>
	public sealed class Callback<T> : IDisposable
	{
		public delegate void DispatchDelegate(T param);

		private DispatchDelegate _func;

		public Callback(DispatchDelegate func, bool bGameServer = false)
		{
			_func = func;
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			return new Callback<T>(func);
		}

		public void Unregister()
		{
			_func = null;
		}

		public void Dispose()
		{
			Unregister();
		}
	}
}
