// Replacement for the framework's Adder (one release's change notes, added to the change log when constructed), written from its callers.
using System;

namespace SeltaVel.Core.ChangeControl
{
	/// <summary>
	/// A release's notes. Constructing one runs each colour group in turn, which add their entries under this
	/// release's version, then records the release date and summary.
	/// </summary>
	public abstract class Adder : IAdder
	{
		protected Adder()
		{
			Pink();
			Red();
			Green();
			Yellow();
			Cyan();
			Magenta();
			Gold();
			Brown();
			Black();
			ConfigurationManagement.Instance.SetReleaseDate(Version, ReleaseDate, Summary);
		}

		public abstract V Version { get; }

		public abstract DateTime ReleaseDate { get; }

		protected virtual string Summary => "";

		public virtual void Pink()
		{
		}

		public virtual void Red()
		{
		}

		public virtual void Green()
		{
		}

		public virtual void Yellow()
		{
		}

		public virtual void Cyan()
		{
		}

		public virtual void Magenta()
		{
		}

		public virtual void Gold()
		{
		}

		public virtual void Brown()
		{
		}

		public virtual void Black()
		{
		}

		protected void Add(ChangeType type, string tag, string description)
		{
			ConfigurationManagement.Instance.Add(new Change(Version, type, tag, description));
		}

		/// <summary>Adds entries given as tag, text, tag, text...</summary>
		protected void Add(ChangeType type, params string[] tagsAndTexts)
		{
			for (int i = 0; i + 1 < tagsAndTexts.Length; i += 2)
			{
				Add(type, tagsAndTexts[i], tagsAndTexts[i + 1]);
			}
		}
	}
}
