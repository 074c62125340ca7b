// Stand-in for Unity's UI components (namespace UnityEngine.UI): their state only, nothing is drawn.
namespace UnityEngine.UI {
  public class Text : Behaviour {
    public string text = "";
  }

  public class Image : Behaviour {
    public Color color = Color.white;
  }

  public class Button : Behaviour {
    public bool interactable = true;
  }
}
