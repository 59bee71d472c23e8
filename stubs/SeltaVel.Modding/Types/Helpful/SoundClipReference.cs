// Replacement for the framework's SoundClipReference, written from its callers.
using SeltaVel.Core.Id;

namespace SeltaVel.Modding.Types.Helpful
{
	/// <summary>
	/// A sound an item makes: the audio clip definition it names.
	/// </summary>
	public class SoundClipReference
	{
		public ReferenceToComponentId SoundReference { get; set; } = new ReferenceToComponentId();

		public SoundClipReference Copy()
		{
			return new SoundClipReference
			{
				SoundReference = SoundReference == null ? new ReferenceToComponentId() : SoundReference.Copy()
			};
		}
	}
}
