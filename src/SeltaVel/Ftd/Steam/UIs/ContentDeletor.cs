/*
 * Puts deletion of a published Workshop item behind five clicks on one button. DeletePressed
 * counts presses and asks Steam to delete on the fifth. GetDeleteText turns the count into the
 * button label. GetButton wires both into a console button, which passes onDeleted to
 * CoroutineLaunch.Invoke once deletion is requested.
 */
using System;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Tips;
using Steamworks;

namespace SeltaVel.Ftd.Steam.UIs;

public class ContentDeletor
{
	public static ILocFile _locFile;

	private int pressed;

	private readonly PublishedFileId_t _file;

	public bool Deleted;

	static ContentDeletor()
	{
		_locFile = Loc.GetFile("Modding_ContentDeletor");
	}

	public ContentDeletor(PublishedFileId_t file)
	{
		_file = file;
	}

	public string GetDeleteText()
	{
		if (Deleted)
		{
			return _locFile.Get("Return_AlreadyDeleted", "Already deleted");
		}
		if (pressed == 0)
		{
			return _locFile.Get("Return_DeleteFromWorkshop", "Delete from Workshop");
		}
		// After two presses this reads 3 clicks remaining.
		return _locFile.Format("Return_DeleteClicksRemaining", "Delete ({0} clicks remaining)", 5 - pressed);
	}

	public bool DeletePressed()
	{
		if (!Deleted)
		{
			pressed++;
			// Only the press that makes the count exactly 5 deletes and returns true; later
			// presses keep counting and return false.
			if (pressed == 5)
			{
				SteamRemoteStorage.DeletePublishedFile(_file);
				return true;
			}
		}
		return false;
	}

	public IInterpretter GetButton(Action onDeleted)
	{
		return new SubjectiveButton<ContentDeletor>(this, M.m((ContentDeletor I) => I.GetDeleteText()), M.m(new ToolTip(_locFile.Get("Button_Delete_Tip", "Deletes your item. You'll have to click 5 times to confirm this"), 200f)), null, delegate(ContentDeletor I)
		{
			if (I.DeletePressed())
			{
				CoroutineLaunch.Invoke(onDeleted, 1f);
			}
		});
	}
}
