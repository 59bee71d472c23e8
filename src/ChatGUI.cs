/*
 * Draws the in-game multiplayer chat overlay: it collects typed messages, sends them as RPCs,
 * records received entries in a bounded log and shows them filtered by channel. SetGame registers
 * the GUI with the displayer so OnGui runs, and DisplayGame handles input before drawing the
 * panel. The panel shows while the player is typing or for 4 seconds after the last received
 * message. Enter opens the text field when it is closed; when it is open, Enter sends non-empty
 * text and closes it. _AddChatEntry is the receiving side, and F5 flips between All and Team.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.ScriptableObjects;
using SeltaVel.Core.Widgets;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Core.Help;
using Ftd.Planets.Factions.Players;
using static SeltaVel.FromTheDepths.Game.LazyLoader;

public class ChatGUI : SingletonGui
{
	public enum enumChatGUIMode { off, game }


	public static ILocFile _locFile = Loc.GetFile("Multiplayer_ChatGUI");
	static ChatGUI _instance = null;
	public static ChatGUI Instance { get { return _instance ?? (_instance = new ChatGUI()); } }

	public ChatLog Log = new ChatLog();

	Vector2 currentScrollPos;

	bool chatInFocus;

	private SO_ChatGui _s = null;
	private ChatMode _chatMode = ChatMode.All;

	ChatGUI()
	{
		// _s stays null outside the game, and DisplayGame and ChatWindow read their rectangle and
		// styles from it.
		if (Constants.Get.IsInGame)
			_s = ChatGui.Get();

		UnfocusChat();
		// TearDown removes this handler, so a torn-down instance no longer reacts to F5.
		KeyPressEvents._F5.KeyPressed += ChangeChatMode;
	}

	protected override void TearDown()
	{
		base.TearDown();
		// Clearing the field makes the next Instance access build a fresh ChatGUI that subscribes
		// again.
		_instance = null;
		KeyPressEvents._F5.KeyPressed -= ChangeChatMode;
	}

	/// <summary>
	/// Only toggles between All and Team; any other mode is left unchanged.
	/// </summary>
	public void ChangeChatMode()
	{
		if (_chatMode == ChatMode.All)
		{
			_chatMode = ChatMode.Team;
		}
		else if (_chatMode == ChatMode.Team)
		{
			_chatMode = ChatMode.All;
		}
	}

	public override void SetGuiSettings()
	{
		GuiSettings.AllowThisOpportunisticUiWithOtherUis = true;
		GuiSettings.Use1280by800 = false;
	}

	public void WipeChatMessages()
	{
		Log.WipeMessages();
	}

	public void SceneChanged()
	{
		messageReceiveTime.Unset();
	}

	enumChatGUIMode mode = enumChatGUIMode.off;

	public void SetOff()
	{
		mode = enumChatGUIMode.off;
		Unregister();
	}

	public void SetGame()
	{
		mode = enumChatGUIMode.game;
		Register();
	}

	void Unregister()
	{
		GuiDisplayer.GetSingleton().RemoveOpportunisticGui(this);
	}

	void Register()
	{
		GuiDisplayer.GetSingleton().AddOpportunisticGui(this);
	}

	public bool IsTyping()
	{
		return chatInFocus;
	}

	public void FocusChat()
	{
		chatInFocus = true;
	}

	public override void OnGui()
	{
		if (mode == enumChatGUIMode.game)
			DisplayGame();
	}

	public void DisplayGame()
	{
		HandleInput();

		// For example, if a message arrived at 10 s, the panel stays visible until 14 s unless
		// chat is focused.
		if (chatInFocus || messageReceiveTime.Since < 4f)
		{
			GUILayout.BeginArea(S.Unscale(_s.R_InGamePanel), GetTitle(), _s.STLYE_Window);
			ChatWindow(false);
			GUILayout.EndArea();
		}
	}

	public string GetTitle()
	{
		// {0} names the channel F5 switches to and {1} names the current one. In All mode the
		// title reads "Open chat (... F5 for team channel)".
		return _locFile.Format("Return_Enter", "{1} (<color=magenta>enter</color> to type and <color=magenta>F5</color> for {0} channel)",
			_chatMode == ChatMode.All ? _locFile.Get("String_Team", "<color=green>team</color>") : "open",
			_chatMode == ChatMode.All ? _locFile.Get("String_OpenChat", "Open chat") : _locFile.Get("String_TeamChat", "<color=green>Team chat</color>"));
	}

	public string GetSimpleTitle()
	{
		return _locFile.Get("Return_Chat", "Chat: <b>enter</b> to type.");
	}

	public void HandleInput()
	{
		if (chatInFocus)
		{
			HandleNewEntries();
		}
		else
		{
			CheckForInput();
		}
	}

	public void HandleNewEntries()
	{
		if (EnterPressed(inTextBox: true))
		{
			// Enter on empty input just closes the field without sending anything.
			if (inputField.Length > 0)
			{
				// The text is copied into a local before UnfocusChat clears inputField, so the
				// queued lambda sends the typed text.
				string messageToSend = inputField;
				Coms.AddRpc(new RpcRequest((NetworkView n) => ClientOutgoingRpcs.AddChatEntry(n, ProfileManager.Instance.GetDisplayName(), messageToSend, _chatMode)));
				// Setting the scroll to infinity makes the scroll view show the bottom of the log.
				currentScrollPos.y = float.PositiveInfinity;
				UnfocusChat();
			}
			else
				UnfocusChat();
		}
	}

	string inputField = string.Empty;
	private string inputFieldFocus = "CIFT";

	public void CheckForInput()
	{
		// Enter opens chat only when no pop-up is in use and the displayer allows chat.
		if (!GuiPopUp.Instance.InUse && GuiDisplayer.GetSingleton().IsChatAllowed() && EnterPressed(inTextBox: false) && !chatInFocus)
		{
			GUI.FocusControl(inputFieldFocus);
			chatInFocus = true;
			currentScrollPos.y = float.PositiveInfinity;
		}
	}

	private bool EnterPressed(bool inTextBox)
	{
		return Event.current.type == EventType.KeyDown && Event.current.character == '\n';
	}

	RealTime messageReceiveTime = new RealTime();

	public void ChatWindow(bool displayButtons)
	{
		if (displayButtons)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(_locFile.Get("Button_TeamOnly", "  Team only  "), _chatMode == ChatMode.Team ? "inventorymultichoice" : "inventoryunavailable", GUILayout.ExpandHeight(expand: false)))
			{
				_chatMode = ChatMode.Team;
				GUISoundManager.GetSingleton().PlayBeep();
			}
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(_locFile.Get("Button_Everyone", "  Everyone  "), _chatMode == ChatMode.All ? "inventorymultichoice" : "inventoryunavailable", GUILayout.ExpandHeight(expand: false)))
			{
				_chatMode = ChatMode.All;
				GUISoundManager.GetSingleton().PlayBeep();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		currentScrollPos = GUILayout.BeginScrollView(currentScrollPos);
		ClientData myClientData = MultiplayerManager.Instance.Players.GetMyClientData();
		// NoLinkage is the default when there is no client data, so Team entries then show only if
		// their team is also NoLinkage.
		ObjectId objectId = ObjectId.NoLinkage;
		if (myClientData != null)
		{
			objectId = myClientData.TeamInfo.FactionId;
		}
		foreach (ChatEntry entry in Log.entries)
		{
			if (entry.ChatMode == ChatMode.All)
			{
				GUILayout.Label(string.Format("<i>{0} {1}</i>: {2}", entry.timeTag, entry.name, entry.message), _s.STYLE_Message);
			}
			else if (entry.ChatMode == ChatMode.Team && entry.team == objectId)
			{
				GUILayout.Label(string.Format("<i>{0} {1}</i>: {2}", entry.timeTag, entry.name, Strings.ColorThisString(entry.message, Color.green)), _s.STYLE_Message);
			}
		}
		GUILayout.EndScrollView();
		if (chatInFocus)
		{
			if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F5)
				ChangeChatMode();
			// The field is named and focused every frame so keyboard focus stays on it. This is
			// the same name CheckForInput focuses.
			GUI.SetNextControlName(inputFieldFocus);
			inputField = GUILayout.TextField(inputField, "textfield");
			GUI.FocusControl(inputFieldFocus);
		}
	}

	public void UnfocusChat()
	{
		inputField = string.Empty;
		chatInFocus = false;
	}

	public void ForceNewPost(string name, string text)
	{
		Coms.AddRpc(new RpcRequest((NetworkView n) => ClientOutgoingRpcs.AddChatEntry(n, name, text, ChatMode.All)));
	}

	public void _AddChatEntry(string name, string msg, ChatMode chatMode, NetworkPlayer player)
	{
		// If the sender is not found, the local player's data is used, so the entry takes our own
		// faction.
		ClientData clientData = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(player);
		if (clientData == null)
		{
			clientData = MultiplayerManager.Instance.Players.GetMyClientData();
		}
		ChatEntry chatEntry = new ChatEntry();
		if (clientData != null)
		{
			chatEntry.team = clientData.TeamInfo.FactionId;
		}
		chatEntry.name = name;
		chatEntry.message = msg;
		// Hour and minute are not zero-padded, so 9:05 gives "[9:5]".
		chatEntry.timeTag = "[" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + "]";
		chatEntry.ChatMode = chatMode;
		Log.entries.Enqueue(chatEntry);
		// A new entry scrolls the view to the bottom and restarts the timer that keeps the panel
		// visible.
		currentScrollPos.y = float.PositiveInfinity;
		messageReceiveTime.Now();
		// The oldest entries are dropped until the log holds at most MAX_CHAT_ENTRIES.
		while (Log.entries.Count > Log.MAX_CHAT_ENTRIES)
		{
			Log.entries.Dequeue();
		}
	}
}
