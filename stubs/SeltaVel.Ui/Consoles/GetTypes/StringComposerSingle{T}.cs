// Replacement for the framework's StringComposerSingle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.GetTypes
{
	/// <summary>Composes a text from one subject: the format filled with the subject.</summary>
	public class StringComposerSingle<T>
	{
		public readonly string Format;

		public StringComposerSingle(string format)
		{
			Format = format ?? "";
		}

		public string Make(T subject)
		{
			if (string.IsNullOrEmpty(Format))
			{
				return subject == null ? "" : subject.ToString();
			}
			return string.Format(Format, subject);
		}
	}
}
