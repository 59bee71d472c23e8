// Replacement for the framework's SoundMuter (turns the game's sound down while anything asks for it), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Widgets.SoundMuting
{
	public class SoundMuter
	{
		readonly Dictionary<object, float> _requests = new Dictionary<object, float>();

		/// <summary>Asks for the sound to be at most this fraction of full while the request stands.</summary>
		public void Mute(object source, float volume)
		{
			lock (_requests)
			{
				_requests[source] = volume;
			}
		}

		public void Unmute(object source)
		{
			lock (_requests)
			{
				_requests.Remove(source);
			}
		}

		/// <summary>The fraction of full volume that every standing request together allows.</summary>
		public float GetVolume()
		{
			lock (_requests)
			{
				float volume = 1f;
				foreach (float requested in _requests.Values)
				{
					volume *= requested;
				}
				return volume;
			}
		}
	}
}
