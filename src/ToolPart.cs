/// <summary>
/// Nine tool parts numbered 0 to 8; _Last equals nine, their count.
/// </summary>
public enum ToolPart{
		Function,
		Accelerate,
		Materials, // 材料
		Pill,
		Flower,
		Gift,
		Transfer,
		SmallDeduction,
		BigDeduction,
		_Last,
}
