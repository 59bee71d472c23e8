// Replacement for the framework's TreeSelectorConfirmedButtonAction, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>A tree view action that needs its confirm buttons pressed in turn before it acts.</summary>
	public class TreeSelectorConfirmedButtonAction<TData, TSource> : ITreeSelectorAction
	{
		public ButtonInfo DefaultButton;

		public List<ButtonInfo> ConfirmButtons { get; } = new List<ButtonInfo>();

		public Func<TData, bool> ShowCondition;

		public int ConfirmStep { get; private set; }

		public event EventHandler<TreeSelectorEventArgs<TData>> Click;

		public string Name
		{
			get { return DefaultButton == null ? "" : DefaultButton.Tooltip; }
		}

		/// <summary>Presses the button: each press moves through the confirm buttons, the last acts.</summary>
		public void Press(TData data)
		{
			if (ConfirmStep < ConfirmButtons.Count)
			{
				ConfirmStep++;
				return;
			}
			ConfirmStep = 0;
			if (Click != null)
			{
				Click(this, new TreeSelectorEventArgs<TData> { Data = data });
			}
		}
	}
}
