// Stand-in for the engine's TextEditor, written from its callers: its copy and paste go through GUIUtility.systemCopyBuffer.
using System;

namespace UnityEngine
{
	public class TextEditor
	{
		public GUIContent content { get; set; } = new GUIContent();
		public int cursorIndex { get; set; }
		public int selectIndex { get; set; }
		public bool multiline { get; set; }

		public string text
		{
			get
			{
				return content.text;
			}
			set
			{
				content.text = value;
			}
		}

		public void SelectAll()
		{
			selectIndex = 0;
			cursorIndex = text != null ? text.Length : 0;
		}

		public void Copy()
		{
			string t = text ?? "";
			int a = Math.Min(cursorIndex, selectIndex);
			int b = Math.Max(cursorIndex, selectIndex);
			GUIUtility.systemCopyBuffer = b > a && b <= t.Length ? t.Substring(a, b - a) : t;
		}

		public bool Paste()
		{
			// Appends the clipboard at the end of the text, whereas Unity inserts it at the cursor
			// in place of the selection.
			text = (text ?? "") + GUIUtility.systemCopyBuffer;
			return true;
		}
	}
}
