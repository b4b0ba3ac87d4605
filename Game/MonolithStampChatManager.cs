using System.Collections.Generic;

/// <summary>
/// The stamp chats received in the room, in order: sender player id and stamp id.
/// </summary>
public class MonolithStampChatManager
{
	private List<KeyValuePair<string, int>>	stamps_ = new List<KeyValuePair<string, int>>();

	public void addStampChat(string playerId, int chatId)
	{
		stamps_.Add(new KeyValuePair<string, int>(playerId, chatId));
	}
}
