using System;
using System.Collections.Generic;
using SeltaVel.Ftd.LearningMaterial.Tutorials;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
	/// <summary>
	/// What the running tutorial allows and points at: the operations it has stopped, the one user
	/// interface element (object or guid) it flags for the player, the blocks it keeps alive and the
	/// water it wants. Stopped operations only count while a tutorial viewer is open.
	/// </summary>
	public static class TutorialSettings
	{
		private static readonly HashSet<Operation> _stopped = new HashSet<Operation>();

		private static object _flaggedObject;

		private static Guid _flaggedGuid = Guid.Empty;

		private static readonly HashSet<Block> _immortal = new HashSet<Block>();

		/// <summary>
		/// Stops operations, or lets a stopped one run again.
		/// </summary>
		public static class Stop
		{
			public static void This(Operation operation)
			{
				_stopped.Add(operation);
			}

			public static void NotThis(Operation operation)
			{
				_stopped.Remove(operation);
			}
		}

		/// <summary>
		/// Whether an operation may be done now. Without an open tutorial everything is available.
		/// </summary>
		public static class AvailabilityOf
		{
			public static bool This(Operation operation)
			{
				if (TutorialViewer.i == null)
				{
					return true;
				}
				return !_stopped.Contains(Operation.TotalBan) && !_stopped.Contains(operation);
			}
		}

		/// <summary>
		/// Marks the one object or guid the player should look at; flagging one clears the other.
		/// </summary>
		public static class Flag
		{
			public static void ThisObject(object flagged)
			{
				_flaggedObject = flagged;
				_flaggedGuid = Guid.Empty;
			}

			public static void ThisGuid(Guid flagged)
			{
				_flaggedGuid = flagged;
				_flaggedObject = null;
			}

			public static void None()
			{
				_flaggedObject = null;
				_flaggedGuid = Guid.Empty;
			}
		}

		/// <summary>
		/// Asked by user interface code whether its element is the flagged one.
		/// </summary>
		public static class CheckThis
		{
			public static bool ThisObject(object candidate)
			{
				return _flaggedObject != null && _flaggedObject.Equals(candidate);
			}

			public static bool ThisGuid(Guid candidate)
			{
				return _flaggedGuid != Guid.Empty && _flaggedGuid == candidate;
			}
		}

		/// <summary>
		/// Keeps the screen rectangle of the flagged element as it was last drawn.
		/// </summary>
		public static class Highlight
		{
			public static Rect LastRect { get; private set; }

			public static void ThisRect(Rect rect)
			{
				LastRect = rect;
			}
		}

		public static class SetImmortal
		{
			public static void MarkAsImmortal(Block block)
			{
				_immortal.Add(block);
			}
		}

		public static class SeeImmortal
		{
			public static bool IsImmortal(Block block)
			{
				return _immortal.Contains(block);
			}
		}

		/// <summary>
		/// Environment settings a tutorial forces over the player's own.
		/// </summary>
		public static class Preferences
		{
			public static float WaterHeight { get; set; } = 1f;
		}
	}
}
