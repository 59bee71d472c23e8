using System.Collections.Generic;

namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// A list whose room, once grown, is kept when it is emptied (so refilling it makes no
	/// garbage), unless it was made to give the room back.
	/// </summary>
	public class ChunkList<T> : List<T>
	{
		private readonly bool _giveBackRoomOnClear;

		public ChunkList(bool giveBackRoomOnClear)
		{
			_giveBackRoomOnClear = giveBackRoomOnClear;
		}

		public new void Clear()
		{
			base.Clear();
			if (_giveBackRoomOnClear)
			{
				TrimExcess();
			}
		}
	}
}
