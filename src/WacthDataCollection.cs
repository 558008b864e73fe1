/*
 * A singleton collection of watcher slots keyed by slot number, each holding display text, a
 * background sprite name and a SLOT_STATE. AddWacth creates or overwrites a slot's entry from a
 * state, and RemoveWacth resets an existing entry to open in place. WacthCount counts
 * user-occupied slots numbered 4 and up.
 */
using System.Collections.Generic;

public class WacthDataCollection : VeComponent.CollectionSingleton<WacthDataCollection, WacthPlayerInfo, int>
{
    private int m_WacthCount;

    public WacthDataCollection()
    {
        return;
    }

    public void AddWacth(int slot, SLOT_STATE state)
    {
        // The current count is logged at error level on every call.
        int itemCount = this.count;
        Singleton<LogManager>.instance.DebugLogError("WacthDataCollection.count " + itemCount.ToString());
        // When the slot is absent, a new WacthPlayerInfo is made below and used instead of this
        // value.
        WacthPlayerInfo data = this[slot];
        if (!base.ContainsKey(slot))
        {
            data = new WacthPlayerInfo();
        }
        data.m_SlotContent = this.SetContent(slot, state);
        data.m_Slot = slot;
        data.m_SlotBG = this.SetBGSprite(state);
        data.m_state = state;
        this.AddInformation(slot, data);
        return;
    }

    public override void Clear()
    {
        base.Clear();
        return;
    }

    public void RemoveWacth(int slot)
    {
        // The entry stays in the collection and is only reset to the open state; an absent slot is
        // left untouched.
        WacthPlayerInfo data = this[slot];
        if (base.ContainsKey(slot))
        {
            data.m_SlotContent = string.Empty;
            data.m_Slot = slot;
            data.m_SlotBG = this.SetBGSprite(SLOT_STATE.SLOT_OPEN);
            data.m_state = SLOT_STATE.SLOT_OPEN;
        }
        return;
    }

    private string SetBGSprite(SLOT_STATE state)
    {
        // Only SLOT_CLOSE gives "Close"; the user state and any other state get the open
        // background.
        switch (state)
        {
            case SLOT_STATE.SLOT_OPEN:
                return "Open";
            case SLOT_STATE.SLOT_CLOSE:
                return "Close";
            default:
                return "Open";
        }
    }

    private string SetContent(int slot, SLOT_STATE state)
    {
        // A user slot shows that slot's nickname from room data, while an unknown state logs an
        // error and shows nothing.
        switch (state)
        {
            case SLOT_STATE.SLOT_USER:
                return DataShortcut.M_RoomData.GetNickName(slot);
            case SLOT_STATE.SLOT_CLOSE:
                return UserMgr.getInstance.languageReader[LanguageKey.ROOM_WATCH_CLOSE];
            case SLOT_STATE.SLOT_OPEN:
                return string.Empty;
            default:
                Singleton<LogManager>.instance.DebugLogError("SetWacthName() isError");
                return string.Empty;
        }
    }

    public int WacthCount()
    {
        // The count is recomputed from scratch on each call.
        this.m_WacthCount = 0;
        foreach (KeyValuePair<int, WacthPlayerInfo> pair in this._informations)
        {
            // Slots 0 to 3 are never counted. Example: users in slots 2, 4 and 5 give 2.
            if (pair.Key >= 4 && pair.Value.m_state == SLOT_STATE.SLOT_USER)
            {
                this.m_WacthCount++;
            }
        }
        return this.m_WacthCount;
    }

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}
