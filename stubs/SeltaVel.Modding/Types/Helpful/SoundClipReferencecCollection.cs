// Replacement for the framework's SoundClipReferencecCollection, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Modding.Types.Helpful
{
	/// <summary>
	/// The sounds an item makes. The editor lays out nothing here.
	/// </summary>
	public class SoundClipReferencecCollection
	{
		public List<SoundClipReference> Sounds { get; set; } = new List<SoundClipReference>();

		public int SoundCount
		{
			get { return Sounds.Count; }
		}

		public SoundClipReferencecCollection Copy()
		{
			SoundClipReferencecCollection copy = new SoundClipReferencecCollection();
			foreach (SoundClipReference reference in Sounds)
			{
				copy.Sounds.Add(reference.Copy());
			}
			return copy;
		}

		public void GuiEntry()
		{
		}
	}
}
