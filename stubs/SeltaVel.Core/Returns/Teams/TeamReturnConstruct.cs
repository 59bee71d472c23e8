// Replacement for the framework's TeamReturnConstruct (the team a construct is on, read when asked), written from its callers.
using SeltaVel.Core.Id;

namespace SeltaVel.Core.Returns.Teams
{
	public class TeamReturnConstruct
	{
		private readonly AllConstruct _construct;

		public TeamReturnConstruct(AllConstruct construct)
		{
			_construct = construct;
		}

		/// <summary>The construct's team now; it changes when the construct changes sides.</summary>
		public ObjectId Team => _construct.GetTeam();
	}
}
