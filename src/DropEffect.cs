/*
 * EffectInfo is one effect table row, with its translations and broadcast kept as strings;
 * EffectInfoModel is the collection singleton of those rows, with indexer field 1.
 */
using UnityEngine;
using GameLibrary;

public class EffectInfo
{
    public int ItemID;
    public int dffcetLv;
	public string translationx;
	public string translationy;
	public string translationz;
	public string broadcast;
}

public class EffectInfoModel : CollectionSingleton<EffectInfoModel, EffectInfo, int>
 {
	 protected override int indexerFieldID
	 {
		 get { return 1; }
	 }
 }
