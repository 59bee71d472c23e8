// Replacement for the framework's Unphased, written from its callers.
using System;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices
{
	/// <summary>
	/// Makes interpretters about a subject in one go: Factory(subject) then the kind wanted.
	/// </summary>
	public static class Unphased
	{
		public static Builder<T> Factory<T>(T subject)
		{
			return new Builder<T>(subject);
		}

		public class Builder<T>
		{
			private readonly T _subject;

			public Builder(T subject)
			{
				_subject = subject;
			}

			/// <summary>
			/// A menu entry: a toggle about the subject with its name and tip, set when clicked and
			/// shown as chosen while get says so.
			/// </summary>
			public SubjectiveToggle<T> Menu(IVS<string, T> name, IVS<IToolTip, T> toolTip, Action<T, bool> set, Func<T, bool, string> stateText, Func<T, bool> get, params string[] keys)
			{
				return new SubjectiveToggle<T>(_subject, name, toolTip, set, stateText, get, keys);
			}
		}
	}
}
