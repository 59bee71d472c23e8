// Replacement for the framework's AssetFinder (finds sound or image assets by #hash in the sources added to it), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.ImageFinder.HashChanging;

namespace SeltaVel.Core.ImageFinder
{
	public static class AssetFinder<TSource, TAsset> where TSource : IAssetSource<TAsset>
	{
		static readonly List<TSource> Sources = new List<TSource>();
		static readonly object Sync = new object();

		/// <summary>Hashes that are swapped for others while a check (such as owning a DLC) fails.</summary>
		public static HashChanger HashChanger { get; } = new HashChanger();

		public static void AddSource(TSource source)
		{
			lock (Sync)
			{
				Sources.Add(source);
			}
		}

		/// <summary>Looks the hash (after any alteration) up in each source in the order they were added.</summary>
		public static bool Find(string hash, out TAsset asset)
		{
			string finalHash = HashChanger.Alter(hash);
			foreach (TSource source in SourcesNow())
			{
				if (source.Find(finalHash, out asset))
				{
					return true;
				}
			}
			asset = default(TAsset);
			return false;
		}

		/// <summary>Every asset of every source, filed under each source's key.</summary>
		public static Dictionary<string, List<TAsset>> GetAllFromEverySource()
		{
			Dictionary<string, List<TAsset>> all = new Dictionary<string, List<TAsset>>();
			foreach (TSource source in SourcesNow())
			{
				List<TAsset> list;
				if (!all.TryGetValue(source.Key, out list))
				{
					list = new List<TAsset>();
					all[source.Key] = list;
				}
				list.AddRange(source.GetAll());
			}
			return all;
		}

		static TSource[] SourcesNow()
		{
			lock (Sync)
			{
				return Sources.ToArray();
			}
		}
	}
}
