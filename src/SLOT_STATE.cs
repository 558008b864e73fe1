//通过判断SlotState可以确定
// 1 该玩家ID是否存在
// 2 该玩家ID如果存在，则获取其所在的Slot
public enum SLOT_STATE
{
    SLOT_OPEN,
    SLOT_USER,
    SLOT_CLOSE,
    SLOT_ERROR
};
