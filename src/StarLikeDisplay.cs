/*
 * Shows a rating by activating the first Value children of this transform and deactivating the
 * rest.
 */
using UnityEngine;

public class StarLikeDisplay : MonoBehaviour
{
  private int _maxValue = 5;
  private int _value = 1;
  public int Value
  {
    get { return _value; }
    set
    {
      _value = value;
      // Setting 3 with five children turns on children 0 to 2 and turns off 3 and 4.
      for (int i = 0; i < value; i++)
        transform.GetChild(i).gameObject.SetActive(true);
      for (int i = value; i < transform.childCount; i++)
        transform.GetChild(i).gameObject.SetActive(false);
    }
  }

  void Start()
  {
    _maxValue = transform.childCount;
  }
}
