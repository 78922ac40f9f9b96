/*
 * Scene-wide hub: Awake publishes the instance through self, which race code uses to reach the HUD
 * and the finish event, so it must wake before those users start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;


public class GameController : MonoBehaviour
{
    public class PlayerInfo {
    }

    public GUIController guiValues;
    /// <summary>
    /// Carries the list of racers when the player completes the last lap.
    /// </summary>
    [System.Serializable]
    public class FinishEventType : UnityEvent<List<TrackController>> {} 
    public FinishEventType finishEvent;
    public static GameController self;

    void Awake () {
        self = this;
    }
    void Update () {
    }
}
