using UnityEngine;

/// <summary>
/// Rows indexed by field 1, the screen id.
/// </summary>
public class ScreenTreeCsvManager : CollectionSingleton<ScreenTreeCsvManager, ScreenTreeCsv, int> {
	protected override int indexerFieldID {
		get {
			return 1;
		}
	}
}
