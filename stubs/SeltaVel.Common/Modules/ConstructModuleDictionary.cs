// Replacement for the framework's common part of a construct's module dictionaries, written from the callers of AllConstructExtraTypes and MainConstructExtraTypes.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// The modules a construct holds, each found by the interfaces it was added under, and run
	/// through the construct's life in the order they were added.
	/// </summary>
	public abstract class ConstructModuleDictionary
	{
		private readonly Dictionary<Type, object> _byInterface = new Dictionary<Type, object>();

		protected readonly List<object> _modules = new List<object>();

		/// <summary>
		/// The synchroniser the modules' packages were last hooked up to.
		/// </summary>
		public object Syncroniser { get; private set; }

		public IEnumerable<object> Modules
		{
			get
			{
				return _modules;
			}
		}

		/// <summary>
		/// Adds a module under its full and its restricted interface. A later module added under the same
		/// interface replaces the earlier one.
		/// </summary>
		public void AddModule(object module, Type fullInterface, Type restrictedInterface)
		{
			if (module == null)
			{
				return;
			}
			object previous;
			if (fullInterface != null && _byInterface.TryGetValue(fullInterface, out previous))
			{
				_modules.Remove(previous);
			}
			_modules.Add(module);
			if (fullInterface != null)
			{
				_byInterface[fullInterface] = module;
			}
			if (restrictedInterface != null)
			{
				_byInterface[restrictedInterface] = module;
			}
			_byInterface[module.GetType()] = module;
		}

		public void Add<TModule, TInterface, TRestricted>(TModule module)
		{
			AddModule(module, typeof(TInterface), typeof(TRestricted));
		}

		public T GetInterface<T>() where T : class
		{
			object module;
			if (_byInterface.TryGetValue(typeof(T), out module))
			{
				return module as T;
			}
			foreach (object candidate in _modules)
			{
				T found = candidate as T;
				if (found != null)
				{
					_byInterface[typeof(T)] = candidate;
					return found;
				}
			}
			return null;
		}

		private void ForEach(Action<ConstructModuleBase> action)
		{
			foreach (object module in _modules.ToArray())
			{
				ConstructModuleBase m = module as ConstructModuleBase;
				if (m != null)
				{
					action(m);
				}
			}
		}

		public void LinkUpExternallyPriorToBlocksInitialising()
		{
			ForEach(m => m.LinkUpExternallyPriorToBlocksInitialising());
		}

		public void LinkUpExternallyAfterBlocksInitialising()
		{
			ForEach(m => m.LinkUpExternallyAfterBlocksInitialising());
		}

		public void AfterEverythingLinkedUp()
		{
			ForEach(m => m.AfterEverythingLinkedUp());
		}

		public void GamePaused()
		{
			ForEach(m => m.GamePaused());
		}

		public void GameUnPaused()
		{
			ForEach(m => m.GameUnPaused());
		}

		/// <summary>
		/// Remembers the synchroniser that the modules' network packages go through.
		/// </summary>
		public void HookUpPackages(object syncroniser)
		{
			Syncroniser = syncroniser;
		}

		/// <summary>
		/// The modules keep no text data of their own; nothing is written.
		/// </summary>
		public void Save(object info)
		{
		}

		/// <summary>
		/// The modules keep no byte data of their own; the cursor is left where it is.
		/// </summary>
		public void SaveByteData(ref uint cursor)
		{
		}

		/// <summary>
		/// Tells each module that the construct's byte data has been read.
		/// </summary>
		public void LoadByteData<TVersion>(object data, TVersion version)
		{
			ForEach(m => m.ByteDataLoaded());
		}

		/// <summary>
		/// Cleans up every module, last added first, and forgets them all.
		/// </summary>
		public void CleanUpOnDestroy()
		{
			for (int i = _modules.Count - 1; i >= 0; i--)
			{
				ConstructModuleBase m = _modules[i] as ConstructModuleBase;
				if (m != null)
				{
					m.CleanUpOnDestroy();
				}
			}
			_modules.Clear();
			_byInterface.Clear();
		}
	}
}
