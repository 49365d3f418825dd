/*
 * Holds a lower and an upper float bound, stored as given.
 */
using UnityEngine;

public class RangeFloat {
  public float min;
  public float max;

  public RangeFloat(float min, float max) {
    this.min = min;
    this.max = max;
  }
}
