// Replacement for the framework's ClassNotifiesWhenLoaded attribute (marks block classes that tell others when they are loaded), written from its callers.
using System;

namespace SeltaVel.Core.Attributes.ClassUtilities
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class ClassNotifiesWhenLoadedAttribute : Attribute
	{
	}
}
