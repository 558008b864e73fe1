/// <summary>
/// Badge enumerations for quality tiers, activation condition kinds, attribute bonus kinds,
/// progress prompts, equip state, and background art per quality.
/// </summary>
public enum BadegQualityStyle
{

		/// <summary>
		/// Values start at 1, whereas BadgeQualityLevel starts at 0, so casting between the two
		/// does not preserve member position.
		/// </summary>
		Normal = 1,
		Private = 2,
		Extreme = 3,
}
public enum BadgeActiveStyle
{

		RankStyle = 1,
		PerfertCount = 26,
		VIPLevel = 27,
		StarFashion = 48,
		CharmIndex = 51,
		/// <summary>
		/// HeartLover (4) is declared last but falls numerically between RankStyle (1) and
		/// PerfertCount (26); every value here is explicit.
		/// </summary>
		HeartLover = 4,
}
public enum BadgeAttributeType
{

		CoinAddition = 0,
//金币

		ExperienceAddition = 1,
//经验值

		RiftScoreAddition = 2,
//裂谷积分

		GardenPlantAddition = 3,
//园艺

		SameHeartAddition = 4,
//同心

		WishCoinAddition = 5,
//祈福币
}
public enum BadgeProgressState
{

		BadgeStartNone,
//无进度

		BadgeActiveSuccess,
//激活进度提示

		BadgeUpgrateSuccess,
//升级进度提示

		BadgeEquipedSuccess,
//装备成功

		BadgeRemoveSuccess,
//取消装备成功
}
public enum BadgeQualityLevel
{

		CommonBadge,
//普通

		PrivateBadge,
//精致

		ExtremeBadge,
//极致

		LastBadge,
}
/// <summary>
/// Each of the three BG enums has three members valued 0 to 2, lining up by position with the first
/// three BadgeQualityLevel values.
/// </summary>
public enum BadgeQualityLevelBG1
{

		zidibanb,
		LanDiBanb,
		jindibanb,
}
public enum BadgeQualityLevelBG2
{

		ZiDiBan,
		LanDiBan,
		JinDiBan,
}
public enum BadgeQualityLevelBG3
{

		ZiSeSiDai,
		lansesidai,
		JinSeSiDai,
}
public enum BadgeState
{

		CanGrade,
//可升级

		GetActive,
//可激活     

		CanActive,
//可激活     

		CanNotActive,
//不可激活     
}
public enum BadgeTickEquip{

		RemoveShow,
		TickShow,
}
public enum BadgeUsed
{

		Remove,
		Equiped,
}
