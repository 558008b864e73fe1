/// <summary>
/// Chat enumerations for message direction, channel, list tab, presence, recording progress, and
/// whether a user entry chats or sends flowers.
/// </summary>
public enum ChatDirection
{

		Receive = 0,
		SEND = 1,
}
public enum ChatInfoType
{

		SPEAKER,
		ROOM,
		FAMILY,
		PRIVATE,
		FLOWER,
		SYSTEM,
		SYSTEM_ROOM,
}
public enum ChatListType
{

		User,
		Couple,
		Speaker,
		Room,
		Family,
		None,
}
public enum ChatPlayerState
{

		Offline = 0,
		Online = 1,
}
public enum ChatRecordState
{

		None,
		InProgress,
		Success,
		Error,
}
public enum ChatUserType
{

		Chat = 0,
		SendFlower = 1,
}
