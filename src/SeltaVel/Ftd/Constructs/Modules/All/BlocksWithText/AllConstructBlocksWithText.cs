/*
 * Keeps the list of text-bearing blocks for a construct and moves their text in and out of saves,
 * keyed by each block's ID. Saving builds a TextAndIdentifiers from the blocks still flagged
 * StillSavingStringsLikeThis. Loading only stores the data. ApplyTextAndIdentifiers later copies
 * text back to blocks by ID and raises a popup for each stored text left unassigned. The loaded
 * data is held until the late scene-change cleanup, so OnLoadOfTextAndIdentifiers must run before
 * ApplyTextAndIdentifiers, and the list must already hold the blocks.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Constructs.Modules.All.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.BlocksWithText
{
	[ConstructModule(typeof(IBlocksWithText), typeof(IBlocksWithTextRestricted))]
	public class AllConstructBlocksWithText : AllConstructModule, IBlocksWithText, IBlocksWithTextRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		/// <summary>
		/// Walked by index by both the save pass and the apply pass.
		/// </summary>
		public ClassWithList<IBlockWithText> BlocksWithText { get; private set; }

		public AllConstructBlocksWithText(AllConstruct construct) : base(construct)
		{
			this.BlocksWithText = new ClassWithList<IBlockWithText>();
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.LateOnSceneChange)
			{
				this.BlocksWithText = this.BlocksWithText.CleanUp<IBlockWithText>();
				// Once the loaded data is dropped here, a later ApplyTextAndIdentifiers does
				// nothing until new data is loaded.
				this._loadedTextAndIdentifiers = null;
			}
		}

		public TextAndIdentifiers GetTextAndIdentifiersToSave()
		{
			TextAndIdentifiers textAndIdentifiers = new TextAndIdentifiers();
			for (int i = 0; i < this.BlocksWithText.Count; i++)
			{
				IBlockWithText blockWithText = this.BlocksWithText[i];
				if (blockWithText.StillSavingStringsLikeThis)
				{
					// An unset ID only logs a warning; the text is still saved under that ID.
					if (blockWithText.IdSet.Id.IsUnset)
					{
						AdvLogger.LogWarning("The ID is unset for IBlockWithText. Ensure it is set.", LogOptions.AsyncLogging);
					}
					textAndIdentifiers.Add(blockWithText.GetText(), blockWithText.IdSet.Id.Us);
				}
			}
			return textAndIdentifiers;
		}

		public void OnLoadOfTextAndIdentifiers(TextAndIdentifiers textAndIdentifiers)
		{
			this._loadedTextAndIdentifiers = textAndIdentifiers;
		}

		public void ApplyTextAndIdentifiers()
		{
			// ApplyTextAndIdentifiers does not clear the loaded data, so calling it again repeats
			// both passes and any popups.
			if (this._loadedTextAndIdentifiers != null)
			{
				for (int i = 0; i < this.BlocksWithText.Count; i++)
				{
					IBlockWithText blockWithText = this.BlocksWithText[i];
					string text;
					// A block with no text stored under its ID keeps its current text.
					if (this._loadedTextAndIdentifiers.GetTextForID(blockWithText.IdSet.Id.Us, out text))
					{
						blockWithText.SetText(text);
					}
				}
				// Entries whose Assigned flag is still false after the matching pass are shown to
				// the player, so the text can be copied out before it is lost.
				for (int j = 0; j < this._loadedTextAndIdentifiers.Assigned.Count; j++)
				{
					if (!this._loadedTextAndIdentifiers.Assigned[j])
					{
						// The text is copied into a local so the callback keeps this entry's text.
						// Without it the lambda would capture j, which the for loop shares across
						// iterations and leaves at Assigned.Count.
						string stringForLambda = this._loadedTextAndIdentifiers.strings[j];
						GuiPopUp.Instance.Add(new PopupConfirmation(AllConstructBlocksWithText._locFile.Get("Error_TextNotAssigned", "Text not assigned", true), AllConstructBlocksWithText._locFile.Get("Error_TextNotAssigned_Tip", "The following text was not assigned to a block. Press \"Copy\" to save it to your clip board so you don't lose it forever. If this issue persists replace the Poster Holder, Sign Post or other text saving block with a new one.:\n", true) + this._loadedTextAndIdentifiers.strings[j], delegate(bool b)
						{
							// The text is copied only when the callback receives true.
							if (!b)
							{
								return;
							}
							// A throwaway Unity TextEditor selects the text and copies it to the
							// system clipboard.
							UnityEngine.TextEditor textEditor = new UnityEngine.TextEditor();
							textEditor.text = stringForLambda;
							textEditor.SelectAll();
							textEditor.Copy();
						}, AllConstructBlocksWithText._locFile.Get("Error_TextNotAssigned_Copy", "Copy", true), AllConstructBlocksWithText._locFile.Get("Error_TextNotAssigned_Ignore", "Ignore", true)));
					}
				}
			}
		}

		public static ILocFile _locFile = Loc.GetFile("Modules_BlocksWithText_AllBlocksWithText");

		private TextAndIdentifiers _loadedTextAndIdentifiers;
	}
}
