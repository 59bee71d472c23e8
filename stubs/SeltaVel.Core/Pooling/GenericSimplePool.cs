// Replacement for the framework's GenericSimplePool (a fixed number of plain objects, handed out and taken back), written from its callers and subclasses.
namespace SeltaVel.Core.Pooling
{
	public class GenericSimplePool<T> : ISimplePool where T : class, ISimplePooled, IBasePooled, new()
	{
		public T[] PoolArray { get; private set; } = new T[0];

		public int PoolSize => PoolArray.Length;

		public PoolIndexor Indexor { get; } = new PoolIndexor();

		/// <summary>Makes the given number of idle objects.</summary>
		protected void Spawn(int count)
		{
			T[] array = new T[count];
			for (int i = 0; i < count; i++)
			{
				T pooled = new T();
				pooled.IndexInPool = i;
				pooled.Pool = this;
				array[i] = pooled;
			}
			PoolArray = array;
			Indexor.PoolSize = count;
		}

		/// <summary>Takes every object in use back; each pool does this its own way (its objects' own deactivation).</summary>
		public virtual void Reset()
		{
		}

		/// <summary>Takes every object back and empties the pool.</summary>
		public virtual void TearDown()
		{
			Reset();
			PoolArray = new T[0];
			Indexor.PoolSize = 0;
		}
	}
}
