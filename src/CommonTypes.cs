/// <summary>
/// Shared enumerations for music playback, band width, bubble animation, purchase mode, check-box
/// panels, step lists, decoration slots and display categories.
/// </summary>
public enum BGMusicState
{

		Playing,
		Pause,
		Stop,
		Loading,
}
public enum BandMode
{

		Narrow = 0,
		Wide = 1,
}
public enum BubbleState
{

		ComeingUp,
		Showing,
		Hiding,
		Disable,
}
public enum BuyType
{

		Buy,
		Send,
		AgencyPay,
}
public enum CheckBoxPanel
{

		Photo,
		Base,
		Couple,
		SuperGroup,
		Rank,
		Badge,
}
internal enum CheckIn
{

		/// <summary>
		/// _Last is the only member, so this step list has no steps and a count of zero.
		/// </summary>
		_Last = 0,
}
internal enum CreateRoom
{

		ChooseScene,
		ChooseSong,
		Start,
		NotesPos,
		ClickClear,
		ClickTime,
		OKButton,
		_Last,
}
internal enum EnterRoom
{

		_Last = 0,
}
public enum Decoration
{

		/// <summary>
		/// Slots run from 5 to 21 without gaps, so _Last (22) is one past the final slot and can
		/// bound a loop.
		/// </summary>
		RightHand = 5,
		Wing = 6,
		Tail = 7,
		Pack = 8,
		Pate = 9,
		Shoulder = 10,
		Leg = 11,
		Glasses = 12,
		Horse = 13,
		Mouth = 14,
		Mark = 15,
		HandBand = 16,
		FootHalo = 17,
		Necklace = 18,
		Item = 19,
		Rider = 20,
		Back = 21,
		_Last = 22,
}
public enum DisplayType
{

		Prop,
		Decoration,
		Hair,
		Face,
		Coat,
		Pants,
		Shoes,
		NotForSale,
		Exhibition,
		_Last,
}
public enum FileBrowserType
{

		File = 0,
		Directory = 1,
}
