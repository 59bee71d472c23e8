// Replacement for the framework's InfoStore, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.InfoStore
{
	/// <summary>Short information messages for the player, newest last.</summary>
	public static class InfoStore
	{
		public static readonly List<KeyValuePair<string, string>> Messages = new List<KeyValuePair<string, string>>();

		public static void Add(string text)
		{
			Add("", text);
		}

		/// <summary>A message about a named thing.</summary>
		public static void Add(string name, string text)
		{
			Messages.Add(new KeyValuePair<string, string>(name ?? "", text ?? ""));
		}

		/// <summary>The message under a numeric key, made from a format and its values; it replaces the key's earlier message.</summary>
		public static void Add(int key, string format, params object[] args)
		{
			string name = key.ToString();
			RemoveMessage(name);
			Add(name, args == null || args.Length == 0 ? format : string.Format(format ?? "", args));
		}

		/// <summary>Adds a message whose emphasis marks (&lt;&lt; and &gt;&gt;) become bold text.</summary>
		public static void AddWithTagConversions(string text)
		{
			Add((text ?? "").Replace("<<", "<b>").Replace(">>", "</b>"));
		}

		/// <summary>Removes the messages about the named thing.</summary>
		public static void RemoveMessage(string name)
		{
			Messages.RemoveAll(m => m.Key == name);
		}

		/// <summary>Removes the message added under the numeric key.</summary>
		public static void RemoveMessage(int key)
		{
			RemoveMessage(key.ToString());
		}

		/// <summary>Shows the messages at a place on the screen; the stand-in GUI draws nothing.</summary>
		public static void DisplayInfo(float x, float y)
		{
		}
	}
}
