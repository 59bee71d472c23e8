using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Marks a setting saved by game versions before the given one, whose value must be upgraded
	/// by the named method of the given type when such a save is loaded.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class UpgradeIfDeprecatedAttribute : Attribute
	{
		public Version DeprecatedBefore { get; }

		public Type UpgraderType { get; }

		public string UpgradeMethodName { get; }

		public UpgradeIfDeprecatedAttribute(string deprecatedBefore, Type upgraderType, string upgradeMethodName)
		{
			DeprecatedBefore = new Version(deprecatedBefore);
			UpgraderType = upgraderType;
			UpgradeMethodName = upgradeMethodName;
		}
	}
}
