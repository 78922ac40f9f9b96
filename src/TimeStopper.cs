using UnityEngine;

public class TimeStopper : MonoBehaviour
{
  /// <summary>
  /// The game is paused while this object is enabled. Disabling it sets timeScale to 1, not to its
  /// previous value.
  /// </summary>
  void OnEnable()
  {
    Time.timeScale = 0;
  }

  void OnDisable()
  {
    Time.timeScale = 1;
  }
}
