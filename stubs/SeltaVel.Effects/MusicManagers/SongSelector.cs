// Replacement for the framework's SongSelector, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Effects.MusicManagers
{
	/// <summary>
	/// Gathers the music requests of everything that has a say in the next song, each with a weight,
	/// and adds up the weight of every tag.
	/// </summary>
	public class SongSelector<T>
	{
		private readonly Dictionary<string, float> _tagWeights = new Dictionary<string, float>();

		public IDictionary<string, float> TagWeights
		{
			get { return _tagWeights; }
		}

		public void AddRequest(MusicRequest request, float weight = 1f)
		{
			if (request == null)
			{
				return;
			}
			foreach (KeyValuePair<string, float> tag in request.Tags)
			{
				float existing;
				_tagWeights[tag.Key] = (_tagWeights.TryGetValue(tag.Key, out existing) ? existing : 0f) + tag.Value * weight;
			}
		}
	}
}
