// Replacement for the framework's MainThread attribute (marks code that must run on the main thread, with a note why), written from its callers.
using System;

namespace SeltaVel.Core.Threading
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
	public class MainThreadAttribute : Attribute
	{
		public string Note { get; }

		public MainThreadAttribute(string note = "")
		{
			Note = note;
		}
	}
}
