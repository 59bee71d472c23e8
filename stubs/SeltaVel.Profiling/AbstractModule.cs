// Replacement for the framework's AbstractModule, written from its callers.
namespace SeltaVel.Profiling
{
	/// <summary>
	/// A profiler module with one shared instance. The instance is made on first use and then
	/// registers its profiles in the main collection through OnAdd.
	/// </summary>
	public abstract class AbstractModule<T> : IModule where T : AbstractModule<T>, new()
	{
		private static readonly object _lock = new object();
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (_lock)
					{
						if (_instance == null)
						{
							T instance = new T();
							instance.OnAdd(ProfileCollection.Main);
							_instance = instance;
						}
					}
				}
				return _instance;
			}
		}

		public abstract void OnAdd(IProfileCollection collection);
	}
}
