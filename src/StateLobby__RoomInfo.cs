public partial class StateLobby
{
    /// <summary>
    /// One room's row as decoded from server messages. Because it is a struct, the handlers build a
    /// new value and write it back to the dictionary.
    /// </summary>
    private struct RoomInfo
    {
        public byte byRoomNum;
        public byte byRoomState;
        public string strRoomName;
        public byte byPlayerCnt;
        public byte byWatchCnt;
        public byte byhasLock;
        public byte byMode;
        public byte byRoomType;
        public byte bVIPRoomLevel;
        public byte byVIPNew;
        public int nMarryCurNumber;
    }
}
