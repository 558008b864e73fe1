/*
 * Holds one row of the dance battle table. Each array property splits its field on ';' every time
 * it is read, so each access allocates a new array.
 */
using System;

public class DanceBattleCSVModel
{
	public int id;
	public int type;
	public string pasLv;
	public string defy_m;
	public string defy_w;
	public string defy_a;
	public string defy_b;
	public string lose_m;
	public string lose_w;

	/// <summary>
	/// Each part is parsed as an integer, so an empty field or a non-numeric part throws.
	/// </summary>
	public int[] pasLvList { get { return Array.ConvertAll(pasLv.Split(';'),
			s => { return Int32.Parse(s); }); } }
	/// <summary>
	/// An empty field yields a one-element array holding an empty name.
	/// </summary>
	public string[] defy_m_array { get { return defy_m.Split(';'); } }
	public string[] defy_w_array { get { return defy_w.Split(';'); } }
	public string[] defy_a_array { get { return defy_a.Split(';'); } }
	public string[] defy_b_array { get { return defy_b.Split(';'); } }
	public string[] lose_m_array { get { return lose_m.Split(';'); } }
	public string[] lose_w_array { get { return lose_w.Split(';'); } }
}

public class DanceBattleCSVManager : CollectionSingleton<DanceBattleCSVManager, DanceBattleCSVModel, int>
{
	protected override int indexerFieldID { get { return 2; } }
}
