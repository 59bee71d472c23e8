// Replacement for the framework's UiDefWrapper, written from its callers.
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.HudSystem;

namespace SeltaVel.Common.Chunks
{
	/// <summary>
	/// Shows a HUD element definition as an additional part of a HUD element. Drawing shows
	/// nothing; it keeps the subject it was drawn for.
	/// </summary>
	public class UiDefWrapper<T> : IUiSingleAdditional<T>
	{
		public UiDefWrapper(UiDef definition)
		{
			Definition = definition;
		}

		public UiDef Definition { get; private set; }

		public T LastSubject { get; private set; }

		public void Draw(T subject)
		{
			LastSubject = subject;
		}
	}
}
