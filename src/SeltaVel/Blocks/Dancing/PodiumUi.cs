using System;
using SeltaVel.Blocks.Dancing;
using SeltaVel.Dlcs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.Blocks.Dancing
{
	// Token: 0x02000D8F RID: 3471
	public class PodiumUi : ConsoleUi<Podium>
	{
		// Token: 0x0600571F RID: 22303 RVA: 0x002E69C8 File Offset: 0x002E4BC8
		public PodiumUi(Podium focus) : base(focus)
		{
			// Item lists are filled once per window from the currently available animations and
			// models, so items unlocked later appear only in a new window.
			this._clipDropDown.SetItems(DlcHelper.GetAnimations().ToArray());
			this._dancerDropDown.SetItems(DlcHelper.GetModels().ToArray());
		}

		// Token: 0x06005720 RID: 22304 RVA: 0x002E6A14 File Offset: 0x002E4C14
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, PodiumUi._locFile.Get("WindowTitle", "Podium", true), WindowSizing.GetLhs());
			consoleWindow.DisplayTextPrompt = false;
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.OnCursor);
			// Each drop-down marks the item equal to the block's current value as selected.
			screenSegmentStandard.AddInterpretter<DropDown<Podium, int>>(new DropDown<Podium, int>(this._focus, this._clipDropDown, (Podium p, int i) => p.Data.ClipCode.Us == i, new Action<Podium, int>(this.OnClipChange)));
			screenSegmentStandard.AddInterpretter<DropDown<Podium, string>>(new DropDown<Podium, string>(this._focus, this._dancerDropDown, (Podium p, string i) => p.Data.Dancer.Us == i, new Action<Podium, string>(this.OnDancerChange)));
			return consoleWindow;
		}

		// Token: 0x06005721 RID: 22305 RVA: 0x0000C80C File Offset: 0x0000AA0C
		private void OnDancerChange(Podium obj, string arg2)
		{
			// Writing Us fires the block's change action, which respawns the model at once; a
			// locked choice is only reverted when the block saves.
			obj.Data.Dancer.Us = arg2;
		}

		// Token: 0x06005722 RID: 22306 RVA: 0x0000C821 File Offset: 0x0000AA21
		private void OnClipChange(Podium obj, int arg2)
		{
			// Assigning the clip triggers OnClipChange on the block, passing the previous clip so
			// the transition rule can compare them.
			obj.Data.ClipCode.Us = arg2;
		}

		// Token: 0x06005723 RID: 22307 RVA: 0x002E6AC4 File Offset: 0x002E4CC4
		static PodiumUi()
		{
			PodiumUi._locFile = Loc.GetFile("Decor_PodiumUI");
		}

		// Token: 0x04003FDB RID: 16347
		private DropDownMenuAlt<int> _clipDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);

		// Token: 0x04003FDC RID: 16348
		private DropDownMenuAlt<string> _dancerDropDown = new DropDownMenuAlt<string>(TextAnchor.MiddleCenter);

		// Token: 0x04003FDD RID: 16349
		public static ILocFile _locFile;
	}
}
