// Replacement for the framework's MusicRequest, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SeltaVel.Effects.MusicManagers
{
	/// <summary>
	/// A wish for music, written as hashtags with optional weights, e.g. "#war[100] #calm".
	/// A tag without a weight weighs 1.
	/// </summary>
	public class MusicRequest
	{
		private readonly Dictionary<string, float> _tags = new Dictionary<string, float>();

		public MusicRequest()
		{
		}

		public MusicRequest(string hashTags)
		{
			Change(hashTags);
		}

		public IDictionary<string, float> Tags
		{
			get { return _tags; }
		}

		public bool ContainsValidTags
		{
			get { return _tags.Count > 0; }
		}

		public void Change(string hashTags)
		{
			_tags.Clear();
			if (string.IsNullOrEmpty(hashTags))
			{
				return;
			}
			string[] words = hashTags.Split(new[] { ' ', ',', ';', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string word in words)
			{
				if (!word.StartsWith("#", StringComparison.Ordinal) || word.Length < 2)
				{
					continue;
				}
				string tag = word;
				float weight = 1f;
				int open = word.IndexOf('[');
				if (open > 0 && word.EndsWith("]", StringComparison.Ordinal))
				{
					tag = word.Substring(0, open);
					float parsed;
					if (float.TryParse(word.Substring(open + 1, word.Length - open - 2), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
					{
						weight = parsed;
					}
				}
				if (tag.Length < 2)
				{
					continue;
				}
				tag = tag.ToLowerInvariant();
				float existing;
				_tags[tag] = _tags.TryGetValue(tag, out existing) ? existing + weight : weight;
			}
		}

		public void Multiply(float factor)
		{
			List<string> keys = new List<string>(_tags.Keys);
			foreach (string key in keys)
			{
				_tags[key] *= factor;
			}
		}
	}
}
