namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// An id number that stays unset (below 1) until one is given out, and that can be locked
	/// against changes for the rest of the session once it is registered.
	/// </summary>
	public class VarId : Var<int>
	{
		public VarId(int initial = 0) : base(initial)
		{
		}

		public bool IsUnset => Us < 1;

		public bool LockedForThisSession
		{
			get { return Locked; }
			set { Locked = value; }
		}
	}
}
