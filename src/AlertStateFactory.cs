/*
 * Alert state subclasses all pass initial states, events and an AlertStateCache to one base
 * constructor. The cache stores a map from event name to state as a single player-preferences
 * string, under a key built from the alert type. A lazily created singleton factory owns a
 * five-slot array of alert states.
 */
using System;
using System.Collections.Generic;

public class BundleAlertState : AlertState {
    public BundleAlertState(Dictionary<string, StateEnum> inits, Dictionary<string, EventType> events, AlertStateCache cache)
        : base(inits, events, cache) {
        }
}

public class TrackAlertState : AlertState {

    public TrackAlertState(Dictionary<string, StateEnum> inits, Dictionary<string, EventType> events, AlertStateCache cache)
        : base(inits, events, cache) {
        }
}

public abstract class BaseKartCharacterAlertState : AlertState {
    public BaseKartCharacterAlertState(Dictionary<string, StateEnum> inits, Dictionary<string, EventType> events, AlertStateCache cache)
        : base(inits, events, cache) {
        }
}

public class CharacterAlertState : BaseKartCharacterAlertState {
    public CharacterAlertState(Dictionary<string, StateEnum> inits, Dictionary<string, EventType> events, AlertStateCache cache)
        : base(inits, events, cache) {
        }
}

public class KartAlertState : BaseKartCharacterAlertState {

    public KartAlertState(Dictionary<string, StateEnum> inits, Dictionary<string, EventType> events, AlertStateCache cache)
        : base(inits, events, cache) {
        }
}

public class AlertStateCache {

    /// <summary>
    /// A type whose name is X gives the preferences key X_STATE, so each alert type keeps its own
    /// entry.
    /// </summary>
    private const string KEY_TEMPLATE = "{0}_STATE";
    private string key_;

    public AlertStateCache(AlertStateType type) {
        key_ = string.Format(KEY_TEMPLATE, type.ToString());
    }

    /// <summary>
    /// Returns null when nothing is stored or the stored string is empty, so callers must treat
    /// null as no saved state. Each comma-separated entry is name:int; for example "a:1,b:2" yields
    /// a mapped to 1 and b to 2. An entry with no colon, a value that isn't an integer, or a
    /// repeated name throws.
    /// </summary>
    public Dictionary<string, AlertState.StateEnum> Load() {
        string state = UnityEngine.PlayerPrefs.GetString(key_, null);
        if (state == null || state == string.Empty)
            return null;
        Dictionary<string, AlertState.StateEnum> dic = new Dictionary<string, AlertState.StateEnum>();
        foreach (string part in state.Split(new char[] { ',' })) {
            String[] parts = part.Split(new char[] { ':' });
            String eventName = parts[0];
            AlertState.StateEnum st = (AlertState.StateEnum)int.Parse(parts[1]);
            dic.Add(eventName, st);
        }
        return dic;
    }

    /// <summary>
    /// Writes the format Load reads: name:int pairs joined by commas. The builder stays null until
    /// the first key, so an empty map is stored as an empty string, which Load then returns as
    /// null.
    /// </summary>
    public void Save(Dictionary<string, AlertState.StateEnum> state) {
        System.Text.StringBuilder sb = null;
        foreach (string eventName in state.Keys) {
            if (sb == null) {
                sb = new System.Text.StringBuilder();
            } else {
                sb.Append(",");
            }
            sb.Append(eventName);
            sb.Append(":");
            sb.Append((int)state[eventName]);
        }
        UnityEngine.PlayerPrefs.SetString(key_, sb == null ? string.Empty : sb.ToString());
    }
}

public class AlertStateFactory {

    private static AlertStateFactory inst_;
    /// <summary>
    /// Created on first access and reused on every later access.
    /// </summary>
    public static AlertStateFactory Instance {
        get {
            if (inst_ == null) {
                inst_ = new AlertStateFactory();
            }
            return inst_;
        }
    }
    private AlertState[] alertStates_ = new AlertState[5];

    private AlertStateFactory() {
    }
}
