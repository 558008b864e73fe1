/// <summary>
/// Pairs a room slot's state with the user detail held for that slot.
/// </summary>
public class RoomSlotDetail
{
	public SLOT_STATE m_SlotState;

	public RoomUserDetail m_RoomUserDetail;
}
