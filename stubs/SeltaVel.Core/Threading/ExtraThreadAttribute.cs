// Replacement for the framework's ExtraThread attribute (marks code that may run on a thread other than the main one, with a note why), written from its callers.
using System;

namespace SeltaVel.Core.Threading
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
	public class ExtraThreadAttribute : Attribute
	{
		public string Note { get; }

		public ExtraThreadAttribute(string note = "")
		{
			Note = note;
		}
	}
}
