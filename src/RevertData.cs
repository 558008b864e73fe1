/*
 * Holds two integer fields, slot and slotRevert, with no behaviour.
 */
using UnityEngine;

public class RevertData {
    public int slot;
    public int slotRevert;
}
