/// <summary>
/// Five scenes numbered 0 to 4; _Last equals five, the count of scenes.
/// </summary>
public enum SceneId
{
	ChineseScn,
	NewFieldScn,
	BearScn,
	ChristmasScn,
	BeautyScn,
	_Last
}
