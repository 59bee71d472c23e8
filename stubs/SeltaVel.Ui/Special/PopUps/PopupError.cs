// Replacement for the framework's PopupError, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>An error message with its details.</summary>
	public class PopupError : PopupInfo
	{
		public readonly string StackTrace;

		public readonly Exception Exception;

		public PopupError(string title, string message, string stackTrace = null, Exception exception = null) : base(title, message)
		{
			StackTrace = stackTrace ?? "";
			Exception = exception;
		}
	}
}
