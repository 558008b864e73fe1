/// <summary>
/// Codes for update errors and notices, plus the stages of the update flow.
/// </summary>
public enum ErrorCode
{

		Invaild = 0,
		NetworkError = 1001,
		URLParamError = 1002,
		MD5 = 1003,
		/// <summary>
		/// Values are explicit, so declaring Unzip (1005) before NotEnoughSpace (1004) leaves both
		/// numbers unchanged.
		/// </summary>
		Unzip = 1005,
		NotEnoughSpace = 1004,
		UpdatePkgError = 1006,
		ResPatchKeyMissing = 1007,
		ConfigTabelError = 1008,
		ResUpdateNotice = 2001,
		PkgUpdateNotice = 2002,
		serverNoticeContext = 2003,
		OBBUpdateNoctice = 2004,
		OBBUpdatefinishNoctice = 2005,
		PkgJumpNotice = 3001,
}
public enum Flow
{

		Invaild,
		VersionCompare,
		PkgUpdate,
		ConfigTabelUpdate,
		ResUpdate,
		OBBUpdate,
}
