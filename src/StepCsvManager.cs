/*
 * Collection singleton of StepCsv rows, indexed by field 1.
 */
using UnityEngine;

public class StepCsvManager : CollectionSingleton<StepCsvManager, StepCsv, int> {
	protected override int indexerFieldID {
		get {
			return 1;
		}
	}
}
