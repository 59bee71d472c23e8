/*
 * Keeps chat entries in a queue; WipeMessages empties it, MAX_CHAT_ENTRIES is stored separately.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;

public class ChatLog
{
	public int MAX_CHAT_ENTRIES = 250;

	public Queue<ChatEntry> entries = new Queue<ChatEntry>();

	public void WipeMessages()
	{
		entries.Clear();
	}
}
