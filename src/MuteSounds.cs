/*
 * Stores the sound setting in PlayerPrefs, where 1 (the default) means sound on, and applies it by
 * enabling or disabling the scene's AudioListener.
 */
using UnityEngine;


public class MuteSounds : MonoBehaviour {
    public bool enabler;

    public static void SetMuteState (bool enabled) {
        PlayerPrefs.SetInt("SettingsSound", enabled ? 1 : 0);
        Set();
    }
    public static bool GetMuteState () {
        return PlayerPrefs.GetInt("SettingsSound", 1) == 1;
    }
    public static void Set () {
        AudioListener l = GameObject.FindObjectOfType<AudioListener>();
        if (l != null) l.enabled = GetMuteState();
    }

    void Awake () {
        // The object stays active only when enabler equals the sound state, so one with enabler
        // set shows with sound on and one without shows with sound off.
        gameObject.SetActive(!(enabler ^ GetMuteState()));
    }
}
