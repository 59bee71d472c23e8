/*
 * One chat message record: sender name, text, time tag, chat mode and team.
 */
using SeltaVel.Core.Id;

public class ChatEntry
{
	public ChatEntry()
	{
		name = string.Empty;
		message = string.Empty;
		timeTag = string.Empty;
	}

	public string name;

	public string message;

	public string timeTag;

	public ChatMode ChatMode;

	public ObjectId team = ObjectId.NoLinkage;
}
