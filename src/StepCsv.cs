/*
 * Guide step row; sorting orders rows by guideId, then by stepId.
 */
using UnityEngine;

public class StepCsv : System.IComparable<StepCsv>{
	public int		id;
	
	public int		guideId;
	
	public int		stepId;
	
	public string	instruction;
	
	public string	param1;
	
	public string	param2;
	
	public string	param3;
	
	public string	sceneName;
	
	#region System.CompareTo
	public int CompareTo(StepCsv other) {
		if (guideId == other.guideId) {
			// Steps (1,5) and (1,2) give 3, so the first sorts after.
			return stepId - other.stepId;
		} else {
			return guideId - other.guideId;
		}
	}
	#endregion
}
