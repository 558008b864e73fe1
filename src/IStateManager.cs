/*
 * Exposes one settable GameObject property named state for implementers to hold.
 */
using UnityEngine;

public interface IStateManager {

	GameObject state { get; set; }
}
