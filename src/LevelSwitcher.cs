/*
 * Button handlers for the menus: loading a level through AdsLevel, quitting, resetting saves,
 * toggling sound and opening store pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LevelSwitcher : MonoBehaviour
{
    public void LoadLevel(int i) {
        AdsLevel.LevelLoad(i);
    }
    public void Quit () {
        Application.Quit();
    }
    public void ResetPlayerPrefs () {
        // Clears every saved value, including money, owned cars and upgrades, then restores the
        // lap count to 2.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Laps", 2);
    }
    public void MuteToggle (bool enable) {
        MuteSounds.SetMuteState(enable);
    }
    public void MuteUpdate () {
        MuteSounds.Set();
    }
    public void Review () {
        Application.OpenURL("market://details?id=com.bribetia.roadrally");
    }
    public void MoreApps () {
        Application.OpenURL("market://search?q=pub:bribetia");
    }
}
