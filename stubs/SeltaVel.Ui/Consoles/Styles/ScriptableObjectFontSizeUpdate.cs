// Replacement for the framework's ScriptableObjectFontSizeUpdate, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Styles
{
	/// <summary>A style asset whose GUIStyle fields follow the console font size.</summary>
	public class ScriptableObjectFontSizeUpdate : ScriptableObject, IScriptableObject
	{
		public virtual void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
		}

		/// <summary>Sets the font size of every GUIStyle field of the asset.</summary>
		public void ChangeFontSize(int fontSize)
		{
			foreach (System.Reflection.FieldInfo field in GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			{
				if (field.FieldType == typeof(GUIStyle))
				{
					GUIStyle style = field.GetValue(this) as GUIStyle;
					if (style != null)
					{
						style.fontSize = fontSize;
					}
				}
			}
		}
	}
}
