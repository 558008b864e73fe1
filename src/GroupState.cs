	/// <summary>
	/// Group states numbered 0 to 3, with NONE as the last value.
	/// </summary>
	public enum GroupState
	{
		CreateGroup,
		MyGroup,
		GroupInfo,
		NONE
	}
