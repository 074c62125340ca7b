// Stand-in for the EasyTouch gesture plug-in: the swipe events and their Gesture. The host raises a
// swipe and its end with Swipe().
public class Gesture {
  public EasyTouch.SwipeDirection swipe;
}

public class EasyTouch {
  public enum SwipeDirection { None, Left, Right, Up, Down }

  public delegate void SwipeHandler(Gesture gesture);
  public static event SwipeHandler On_Swipe;
  public static event SwipeHandler On_SwipeEnd;

  public static void Swipe(SwipeDirection direction) {
    Gesture gesture = new Gesture { swipe = direction };
    if (On_Swipe != null) On_Swipe(gesture);
    if (On_SwipeEnd != null) On_SwipeEnd(gesture);
  }
}
