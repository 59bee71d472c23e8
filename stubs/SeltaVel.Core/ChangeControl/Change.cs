// Replacement for the framework's Change (one change-log entry), written from its callers.
namespace SeltaVel.Core.ChangeControl
{
	public class Change
	{
		public V Version { get; }
		public ChangeType Type { get; }
		public string Tag { get; }
		public string Description { get; }

		public Change(V version, ChangeType type, string tag, string description)
		{
			Version = version;
			Type = type;
			Tag = tag;
			Description = description;
		}
	}
}
