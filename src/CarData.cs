/*
 * Serializable record that pairs a car's name and CarInfo with its cost and index.
 */
using CnControls;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct CarData
{
  public string name;
  public CarInfo info;
  public int cost;
  public int index;
}
