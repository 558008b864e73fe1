/// <summary>
/// Server result codes the client tests by name. The ladder codes follow MessageErrorHandler's
/// ELM_CODE_* block (100000500…); the member-count code, whose reply carries the id of the team
/// the player already belongs to, takes the first number after that block.
/// </summary>
public enum GameMessageErrorCode
{
	ERRORCODE_LADDERTEAM_3V3_EMBER_COUNT_IS_MAX = 100000523,
}
