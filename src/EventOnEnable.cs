/*
 * Raises inspector-assigned events whenever the object is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.Events;


public class EventOnEnable : MonoBehaviour
{
    /// <summary>
    /// A serializable subclass is needed for Unity to show the event in the inspector.
    /// </summary>
    [System.Serializable]
    public class EventType: UnityEvent{}
    public EventType onEnable;
    public EventType onDisable;

    void OnEnable () {
        onEnable.Invoke();
    }
    void OnDisable () {
        onDisable.Invoke();
    }
}
