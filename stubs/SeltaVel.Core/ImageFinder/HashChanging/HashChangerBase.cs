// Replacement for the framework's HashChangerBase (a hash swapped for another while its check fails), written from its callers.
namespace SeltaVel.Core.ImageFinder.HashChanging
{
	public abstract class HashChangerBase
	{
		protected HashChangerBase(string replacementHash)
		{
			ReplacementHash = replacementHash;
		}

		/// <summary>The hash used instead while the check fails.</summary>
		public string ReplacementHash { get; }

		/// <summary>True when the original hash may be used.</summary>
		public bool Check()
		{
			return InternalCheck();
		}

		protected abstract bool InternalCheck();
	}
}
