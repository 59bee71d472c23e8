// Replacement for the framework's GenericPool (a behaviour holding a fixed number of copies of a prefab, handed out and taken back), written from its callers and subclasses.
using UnityEngine;

namespace SeltaVel.Core.Pooling
{
	public class GenericPool<T> : MonoBehaviour, IPool where T : Component
	{
		public T[] PoolArray { get; private set; } = new T[0];

		public int PoolSize => PoolArray.Length;

		public PoolIndexor Indexor { get; } = new PoolIndexor();

		public Transform PoolTransform { get; private set; }

		public Vector3 PoolLocation { get; } = new Vector3(0f, -10000f, 0f);

		public virtual void Awake()
		{
			PoolTransform = new GameObject(GetType().Name + " objects").transform;
		}

		public virtual void OnDestroy()
		{
			foreach (T pooled in PoolArray)
			{
				if (pooled != null)
				{
					Destroy(pooled.gameObject);
				}
			}
			PoolArray = new T[0];
			Indexor.PoolSize = 0;
			if (PoolTransform != null)
			{
				Destroy(PoolTransform.gameObject);
			}
		}

		/// <summary>Makes the given number of copies of the prefab, idle, and then lets the pool finish them (PoolBuild).</summary>
		protected void Spawn(int count, GameObject prefab, bool underPoolTransform = true)
		{
			if (PoolTransform == null)
			{
				PoolTransform = new GameObject(GetType().Name + " objects").transform;
			}
			T[] array = new T[count];
			for (int i = 0; i < count; i++)
			{
				GameObject copy = underPoolTransform ? Instantiate(prefab, PoolLocation, Quaternion.identity, PoolTransform) : Instantiate(prefab, PoolLocation, Quaternion.identity);
				T pooled = copy.GetComponent<T>() ?? copy.AddComponent<T>();
				if (pooled is IBasePooled basePooled)
				{
					basePooled.IndexInPool = i;
				}
				if (pooled is IPooled withPool)
				{
					withPool.Pool = this;
				}
				array[i] = pooled;
			}
			PoolArray = array;
			Indexor.PoolSize = count;
			PoolBuild();
		}

		/// <summary>Finishes the copies once they are made.</summary>
		protected virtual void PoolBuild()
		{
		}

		/// <summary>Takes every object in use back; each pool does this its own way (its objects' own deactivation), so the base has nothing to take back.</summary>
		public virtual void Reset()
		{
		}
	}
}
