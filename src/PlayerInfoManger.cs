/*
 * Keeps localized option lists for a player profile and exposes one of them at a time as a flat
 * list that can be read by index. The lists are twelve country texts, a parallel jagged array of
 * city texts per country, and thirteen zodiac texts. The shared field nSelect picks the active
 * list: 0 for countries, 1 for the cities of the player's saved country, 2 for zodiac entries. For
 * cities, the province string stored in the player's detail is matched against the country texts
 * by exact string equality, and the index found in strProvince is reused as the row of strCity. A
 * caller sets nSelect first, then reads nDesCount for the length and the indexer for each entry;
 * all arrays are filled from languageReader by field initializers when the instance is
 * constructed, so they hold the texts of the language active at that moment.
 */
using UnityEngine;

/// <summary>
/// Player info manger.
/// </summary>
public class PlayerInfoManger : StateManager<PlayerInfoManger>,ICollectionSingleton
{
	/// <summary>
	/// number modify type
	/// </summary>
	public int nSelect;
	/// <summary>
	/// province string
	/// </summary>
	public string[] strProvince = new string[]{ UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP3],
		UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP9],
		UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP10], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP11], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP12]};
	/// <summary>
	/// city string
	/// </summary>
    public string[][] strCity = new string[][]
    {
        new string[]{
			//tip
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_COUNTRY_TIP1]
        },
		new string[]{
			UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_SINGAPORE_CITY_1]
		},
		new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_9],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_10], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_11], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_12], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_13], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_14], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_15],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_16], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_MALAYSIA_CITY_17]
		},
		new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_9],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_10], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_11], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_12], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_13], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_14], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_15],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_16], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_17], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_18], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_19], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_20], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_21],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_22], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_23], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_24], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_25], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_26], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_27],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_28], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_29], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_30], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_31], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_32], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_33],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_34], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_35], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_36], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_37], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_38], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_39],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_40], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_41], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_42], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_43], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_44], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_45],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_46], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_47], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_48], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_49], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_50], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_51],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_52], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_53], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_54], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_55], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_56], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_57],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_58], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_59], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_60], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_61], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_62], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_63],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_64], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_65], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_66], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_67], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_68], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_69],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_70], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_71], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_72], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_73], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_74], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_75],
            UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_THAILAND_CITY_76]
		},
        new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_9],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_10], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_11], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_12], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_13], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_14], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_15],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_16], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_17], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_18], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_19], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_20], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_21],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_22], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_23], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_24], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_25], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_26], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_27],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_28], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_29], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_30], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_31], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_32], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_33],
            UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_INDONESIA_CITY_34]

		},
		new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_9],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_10], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_11], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_12], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_13], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_14], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_15],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_16], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PHILIPPINES_CITY_17]

		},
		new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_9],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_10], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_11], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_12], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_13], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_14], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_15],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_16], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_17], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_18], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_19], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_20], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_21],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_22], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_23], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_24], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_25], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_26], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_27],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_28], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_29], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_30], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_31], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_32], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_33],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_34], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_35], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_36], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_37], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_38], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_39],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_40], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_41], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_42], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_43], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_44], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_45],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_46], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_47], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_48], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_49], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_50], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_51],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_52], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_53], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_54], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_55], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_56], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_57],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_58], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_59], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_60], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_61], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_62],
            UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_VIETNAM_CITY_63]
            
		},
        new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_9],
            UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_UNITEDSTATES_CITY_10]

        },
        new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_9],
            UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_AUSTRALIA_CITY_10]

        },
        new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_JAPAN_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_JAPAN_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_JAPAN_CITY_3],
            UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_JAPAN_CITY_4], UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_JAPAN_CITY_5], UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_JAPAN_CITY_6]

        },
        new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_KOREA_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_KOREA_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_KOREA_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_KOREA_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_KOREA_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_KOREA_CITY_6],
            UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_KOREA_CITY_7]

        },
        new string[]{
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_3],
			UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_8],
            UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_UNITEDKINGDOM_CITY_9]

        }
    };
	/// <summary>
	/// Zodiac string
	/// </summary>
	public string[] strZodiac = new string[]{ UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_1], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_2], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_3],
		UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_4], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_5], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_6], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_7], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_8], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_9],
		UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_10], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_11], UserMgr.getInstance.languageReader [LanguageKey.PLAYER_INFO_MANGER_CONSTELLATION_12]};

	/// <summary>
	/// M_s the user detail.
	/// </summary>
	/// <value>The M_ user detail.</value>
	private UserDetail M_UserDetail{
		// The detail is fetched through DataShortcut on every read and is not stored here, so a
		// change to the player's province shows up on the next call to nDesCount, chooseCity or
		// the indexer without any refresh step.
		get{
			// Mode 1 and chooseCity read the province straight off this object with no null check,
			// so M_MyDetail must already be set whenever those members are used.
			return DataShortcut.M_UserData.M_MyDetail;
		}
	}

	/// <summary>
	/// Containses the countray.
	/// </summary>
	/// <returns><c>true</c>, if countray was containsed, <c>false</c> otherwise.</returns>
	/// <param name="countrayname">Countrayname.</param>
	public bool containsCountray(string countrayname)
	{
		// A linear scan over the twelve country texts. A name passes only if it equals one entry
		// exactly under ordinal, case-sensitive string comparison, so the same country written in
		// another language, case or spacing is rejected.
		for (int i = 0; i < strProvince.Length; ++i)
		{
			// Index 0 holds the COUNTRY_TIP1 text, so passing that prompt text also returns true.
			// A null argument matches only an entry that is itself null, because string == treats
			// two nulls as equal and null against text as unequal.
			if (countrayname == strProvince[i])
			{
				// Stops at the first equal entry without reporting its position; callers that need
				// the row index must scan strProvince themselves, as nDesCount and the indexer do.
				return true;
			}
		}
		// Reached only after all twelve comparisons have failed.
		return false;
	}

	/// <summary>
	/// number of count
	/// </summary>
	public int nDesCount{
		// Reports the length of whichever list nSelect names. A caller pairs it with the indexer
		// by reading this[0] through this[nDesCount - 1], so both must be read under the same
		// nSelect value and the same saved province.
		get{
			// Mode 0 is the country list itself, with the COUNTRY_TIP1 prompt text at index 0 and
			// COUNTRY_TIP2 through COUNTRY_TIP12 after it.
			if (nSelect == 0) {
				// Fixed at twelve by the initializer, whatever language was loaded when the
				// instance was built.
				return strProvince.Length;
			} else if (nSelect == 1) {
				// Row i of strCity is the city list for strProvince[i]. strCity rows run: the
				// single tip entry, then the SINGAPORE, MALAYSIA, THAILAND, INDONESIA,
				// PHILIPPINES, VIETNAM, UNITEDSTATES, AUSTRALIA, JAPAN, KOREA and UNITEDKINGDOM
				// keys, twelve rows in all. Adding or reordering a country means changing both
				// arrays at the same position.
				for (int i = 0; i < strProvince.Length; ++i) {
					// The first equal entry wins. If the saved province equals none of the twelve
					// texts, for instance because it was saved while another language was loaded,
					// the loop ends without returning and the getter falls through to return 0.
					if (strProvince [i] == M_UserDetail.province) {
						// Worked example: a province equal to strProvince[3] selects row 3, which
						// holds the 76 THAILAND keys, so the count is 76. A province equal to
						// strProvince[0], the prompt text, selects row 0 with its single tip
						// entry, so the count is 1.
						int l = strCity[i].Length;
						// Because the tip row has one entry, a selection that shows only the
						// prompt still reports a list of length 1 rather than 0.
						return l;
					}
				}
			}else if(nSelect == 2){
				// Mode 2 is the zodiac list of thirteen entries: the PROVINCE_TIP1 text at index
				// 0, followed by the twelve CONSTELLATION texts at indices 1 through 12.
				return strZodiac.Length;
			}
			// Any nSelect value other than 0, 1 or 2, or mode 1 with no matching province, gives a
			// list of length 0.
			return 0;
		}
	}

	/// <summary>
	/// Gets the choose city.根据选中的数据返回对应的城市
	/// </summary>
	/// <value>The choose city.</value>
	public string[] chooseCity{
		// Unlike nDesCount and the indexer, this ignores nSelect and always resolves against the
		// saved province, so it can be read in any mode.
		get{
			// Uses the same exact, first-match comparison as nDesCount, so the province must equal
			// one of the localized country texts as built at construction.
			for(int i = 0;i < strProvince.Length;++i){
				if(strProvince[i] == M_UserDetail.province){
					// Returns the array held in strCity itself, not a copy, so writing into the
					// result changes what the indexer later returns in mode 1.
					return strCity[i];
				}
			}
			// With no match the result is row 0, the one-entry array holding the COUNTRY_TIP1
			// text, and never null. In that same state nDesCount returns 0 and the indexer returns
			// empty strings.
			return strCity[0];
		}
	}

	/// <summary>
	/// Gets the <see cref="PlayerInfoManger"/> with the specified index.
	/// </summary>
	/// <param name="index">Index.</param>
	public string this [int index]{
		get{
			// Follows the same mode switch as nDesCount. In modes 0 and 2 the index goes straight
			// into the array, so an index outside 0 to 11 for countries or 0 to 12 for zodiac
			// throws IndexOutOfRangeException instead of returning an empty string.
			if (nSelect == 0) {
				// For example, this[0] gives the COUNTRY_TIP1 prompt and this[11] gives the
				// COUNTRY_TIP12 text.
				return strProvince [index];
			} else if (nSelect == 1) {

				// Mode 1 repeats the province lookup on every call, so reading a whole city row of
				// n entries performs n scans of strProvince.
				for (int i = 0; i < strProvince.Length; ++i) {
					// The same first-match rule as nDesCount, which keeps the row chosen here
					// identical to the row whose length nDesCount reported.
					if (strProvince [i] == M_UserDetail.province) {
						// An index at or past the row length returns an empty string instead of
						// throwing. With the MALAYSIA row of 17 entries, this[16] gives the last
						// city and this[17] gives an empty string. A negative index is not caught
						// by this test and throws on the array access below.
						if (strCity[i].Length <= index) {
							return string.Empty;
						}
						// A two-step lookup: the row comes from the province match and the column
						// from the caller's index. For example, a province equal to strProvince[4]
						// with index 33 returns the INDONESIA_CITY_34 text, the last of that row's
						// 34 entries.
						return strCity [i] [index];
					}
				}
				// The saved province matches no country text, so every index yields an empty
				// string, in line with nDesCount returning 0 in this state.
				return string.Empty;
			}else if(nSelect == 2){
				// For example, this[0] returns the PROVINCE_TIP1 text, this[1] the CONSTELLATION_1
				// text, and this[12] the CONSTELLATION_12 text.
				return strZodiac[index];
			}
			// An nSelect outside 0 to 2 gives an empty string for any index, matching the zero
			// count from nDesCount.
			return string.Empty;
		}
	}
}
