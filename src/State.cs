/// <summary>
/// States are numbered by position; _Last counts the real states and StateInvalid comes after it,
/// at _Last plus 1.
/// </summary>
public enum State
{
	StateUpdate,
	StateLogin,
    StateShop,
    StateRoom,
    StateLobbySel,
    StateTeach,
    StateCommunityHall,
    StatePlayer,
    StateLobby,
    StateSelSong,
    StateGame,
    StateRank,
    StateGarden,
	StateMarry,
	StateNewPlayer,
    /// <summary>
    /// Has no State prefix, unlike the rest.
    /// </summary>
    NewDancer,
	StateFamily,
    StateTalent,//嗨么天赋
	StateRift,//天堑魔界
	StateRiftGame,//天堑魔界游戏
	StateCompose, // 点击打击
    StateAchievement, //成就系统
    StateClubGame,  //cd游戏
	StateBadgeSystem, //徽章系统
	StateBaby,
	StateBabyShop,
    StateBabyTree, //游戏宝宝
    StateCasino, //幸运大转盘
    StateLadder, //天梯
    StateBattleGame, //天梯游戏
    StateWedding, //结婚
	StateLadderPanel, //天梯面板
	StateLadderGame, //天梯面板游戏
    StateShopOld,  //旧款商城
    StateShopEntry,//商城UI重构
    StateDisneyShop,//迪斯尼
    StateSuperGroup,// 明星团
    StateRankEntry,//UI整合
    StateStarRank,
    StateRoomIntermediate,
	/// <summary>
	/// Anything added must go above _Last, or the count it gives will be wrong.
	/// </summary>
	_Last,
    StateInvalid

};
