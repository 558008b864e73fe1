/*
 * Turns presses on the on-screen dance keys into events on the shared DanceControl event bus and
 * shows or hides those keys on request. Every press goes through OnKeyDown, which turns the key's
 * position in `keys` into a "key_down" number. That number is sent as JSON together with the key
 * object itself. SwitchKeyboard is registered in Awake and reacts to the SwitchKeyboard event.
 */
using UnityEngine;

public class DanceKeyboard : MonoBehaviour {
    /// <summary>
    /// Array order is meaningful: a key's index becomes "key_down", and the UP/LEFT/DOWN/OK
    /// handlers assume indexes 0 to 3.
    /// </summary>
    public GameObject[] keys;
    public string[] extraFields;
    public GameObject[] extraItems;
    
    KeyboardData _keyboardData = new KeyboardData();
    
	private void Awake()
	{
        // Registered in Awake so that KeyboardSwitch requests sent from DanceMode reach this
        // keyboard before any frame runs.
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SwitchKeyboard, SwitchKeyboard);
	}

    private void OnNoteClick(GameObject key)
    {
        OnKeyDown(key, DanceEvent.NoteClick);
    }

    void OnNoteClickUP() {
        OnKeyDown(keys[0], DanceEvent.NoteClick);
    }

    void OnNoteClickLEFT() {
        OnKeyDown(keys[1], DanceEvent.NoteClick);
    }

    void OnNoteClickDOWN() {
        OnKeyDown(keys[2], DanceEvent.NoteClick);
    }

    void OnNoteClickOK() {
        OnKeyDown(keys[3], DanceEvent.NoteClick);
    }

    private void OnSpaceClick(GameObject key)
    {
        OnKeyDown(key, DanceEvent.SpaceClick);
    }

    void OnKeyDown(GameObject key, DanceEvent danceEvent)
    {
        LitJson.JsonData jd = new LitJson.JsonData();
        // IndexOf gives -1 for an object not in `keys`, and that -1 is still sent as "key_down".
        int key_num = System.Array.IndexOf(keys, key);
        jd["key_down"] = key_num;
        // Only indexes 0 to 2 raise the ANTIPLUG_KEYBOARD game event. Index 3 and -1 skip it.
        if (key_num >= 0 && key_num < 3)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ANTIPLUG_KEYBOARD, key_num);
        }

        // DanceMode.OnKeyClick reads this JSON as args[0] and the key object as args[1].
        EventControl<DanceControl, int>.instance.TriggerEvent(danceEvent, jd.ToJson(), key);
    }
    
    void SwitchKeyboard(object[] args)
    {
        string argsStr = (string)args[0];
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(argsStr);
        bool show = jd["show"].ToBoolean();
        // When "layer" is true the keys stay active and only change rendering layer: "2D" to show
        // them, "TransparentFX" to hide them.
        bool layer = jd.ContainsKey("layer") ? jd["layer"].ToBoolean() : false;
        if (layer)
        {
            ChangeLayerTo(show ? "2D" : "TransparentFX");
        } else {
            foreach (var key in keys) {
                key.SetActive(show);
            }
        }
    }

    void ChangeLayerTo(string layerName)
    {
        // Only the root's layer is checked, so if the root already has the target layer, the
        // children are left unchanged.
        if (gameObject.layer != LayerMask.NameToLayer(layerName))
        {
            Transform[] keys = this.GetComponentsInChildren<Transform>();
            foreach (Transform child in keys)
            {
                child.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }
    }

    private class KeyboardData
    {
    }
}
