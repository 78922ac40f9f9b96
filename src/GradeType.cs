/*
 * Lists the four grade kinds Accel, Speed, Susp and Steer.
 */
using UnityEngine;

public enum GradeType
{
  Accel,
  Speed,
  Susp,
  Steer
};
