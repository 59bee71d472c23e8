// Replacement for the framework's RegisterWithChannelManager attribute (marks a method as a channel that the channel manager lists, with its name, description and group), written from its callers.
using System;
using SeltaVel.Core.IoC.CrossLanguageUsage;

namespace SeltaVel.Core.IoC
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Constructor)]
	public class RegisterWithChannelManagerAttribute : Attribute
	{
		public RegisterWithChannelManagerAttribute(string name, string description, ChannelPath path)
			: this(name, description, null, path)
		{
		}

		/// <summary>locTable: the localisation table the channel's texts are in.</summary>
		public RegisterWithChannelManagerAttribute(string name, string description, string locTable, ChannelPath path)
		{
			Name = name;
			Description = description;
			LocTable = locTable;
			Path = path;
		}

		public string Name { get; }

		public string Description { get; }

		public string LocTable { get; }

		public ChannelPath Path { get; }
	}
}
