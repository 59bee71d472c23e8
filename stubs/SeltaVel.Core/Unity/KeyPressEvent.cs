// Replacement for the framework's KeyPressEvent (an event raised in the frame its key condition holds), written from its callers.
using System;

namespace SeltaVel.Core.Unity
{
	public class KeyPressEvent
	{
		public delegate void DKeyPressEvent();

		public KeyPressEvent(Func<bool> condition)
		{
			fnCondition = condition;
		}

		/// <summary>True in a frame the key is pressed.</summary>
		public Func<bool> fnCondition;

		public event DKeyPressEvent KeyPressed;

		/// <summary>Raises KeyPressed when the condition holds; called once a frame.</summary>
		public void Check()
		{
			if (fnCondition != null && fnCondition())
			{
				KeyPressed?.Invoke();
			}
		}
	}
}
