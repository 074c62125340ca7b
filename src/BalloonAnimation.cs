using UnityEngine;

/// <summary>
/// The finish line's balloons; they may start once the runner has stopped at the finish.
/// </summary>
public class BalloonAnimation : MonoBehaviour {
  public static bool canStartAnimation = false;
}
