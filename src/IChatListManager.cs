/*
 * Exposes one settable LockedIndex integer for chat list implementations to share.
 */
using UnityEngine;

public interface  IChatListManager{

	int LockedIndex { get; set; }
}
