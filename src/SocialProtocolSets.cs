// Constant sets that the picture upload (PictureChatManager) and the photo wall (SocialInfoManager)
// name their minors and states by; each stands for the *_BASE member its callers mean, as in
// ProtocolSets.cs.

/// <summary>The game-world minors PictureChatManager sends with ClientCmd.GameWorld.</summary>
public enum GWmessage
{
	/// <summary>
	/// No enum holds the head-picture change notice: it takes the first number after GW_BASE's.
	/// </summary>
	broadcast_SendPictureChangeState = (int)GW_BASE.GW_SERVER_AUTH_CONFIG_ACK + 1,
}

/// <summary>The private-talk minors PictureChatManager sends with ClientCmd.prvChart.</summary>
public static class PrivateChartMgr
{
	public enum ServerCmd
	{
		/// <summary>A private voice or picture file for another player: [byte type][cstring nickname][cstring file].</summary>
		tellOtherSpec = (int)XG_BASE.XG_PRIVATE_TALK_REQ,
	}
}

/// <summary>The result byte of UPLOAD_PHOTO_FINISH_REQ.</summary>
public enum eUploadState
{
	Success = 0,
	Error = 1,
}
