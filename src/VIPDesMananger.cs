/// <summary>
/// Holds VIP description text read from the language table when the instance is built. It has one
/// count per VIP type and a 5 by 15 grid of description strings. Rows 0 to 3 come from the numbered
/// keys and row 4 from the UC keys. nVIPCount and the indexer both read the row chosen by VIPType,
/// so VIPType must be set first and stay within 0 to 4.
/// </summary>
public class VIPDesMananger : StateManager<VIPDesMananger>,ICollectionSingleton
{
	public int VIPOldType;

	/// <summary>
	/// Row selector for nCounts and strDess; valid values are 0 to 4, and anything else makes
	/// nVIPCount and the indexer throw IndexOutOfRangeException.
	/// </summary>
	public int VIPType;

	/// <summary>
	/// Each count is parsed with int.Parse during field initialization, so a non-numeric language
	/// entry throws FormatException while the instance is being built. Position 4 holds the UC
	/// count.
	/// </summary>
	public int[] nCounts = new int[5]{int.Parse( UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_1]), int.Parse( UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_2]), int.Parse( UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_3]), int.Parse( UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_4]), int.Parse( UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_NUM_UC])};
	/// <summary>
	/// strDess[type, n] is the n-th description line of a type, with n from 0 to 14. As in nCounts,
	/// row 4 is the UC row and rows 0 to 3 match keys 1 to 4.
	/// </summary>
	public string[,] strDess = new string[5, 15]{{UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_01], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_02], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_03], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_04], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_05], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_06], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_07], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_08], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_09], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_10], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_11], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_12], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_13], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_14], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_1_15]}, {UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_01], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_02], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_03], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_04], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_05], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_06], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_07], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_08], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_09], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_10], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_11], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_12], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_13], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_14], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_2_15]}, {UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_01], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_02], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_03], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_04], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_05], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_06], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_07], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_08], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_09], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_10], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_11], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_12], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_13], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_14], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_3_15]}, {UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_01], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_02], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_03], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_04], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_05], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_06], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_07], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_08], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_09], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_10], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_11], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_12], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_13], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_14], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_4_15]}, {UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_01], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_02], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_03], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_04], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_05], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_06], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_07], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_08], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_09], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_10], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_11], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_12], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_13], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_14], UserMgr.getInstance.languageReader[LanguageKey.VIP_DES_UC_15]}};

	/// <summary>
	/// Returns the count for the current type; e.g. VIPType 4 returns the parsed VIP_DES_NUM_UC
	/// value.
	/// </summary>
	public int nVIPCount
	{
		get
		{
			return this.nCounts[this.VIPType];
		}
	}

	/// <summary>
	/// index must be 0 to 14; with VIPType 1, index 0 returns the VIP_DES_2_01 text.
	/// </summary>
	public string this[int index]
	{
		get
		{
			return this.strDess[this.VIPType, index];
		}
	}
}
