// Stand-in for Spine's SkeletonAnimation, the skeletal animation plug-in: it keeps each track's
// animation and queue, the time scale, the skin and each slot's attachment; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour {
  public float timeScale = 1f;
  public readonly AnimationState state = new AnimationState();
  public readonly Skeleton skeleton = new Skeleton();

  public class AnimationState {
    public readonly Dictionary<int, string> current = new Dictionary<int, string>();
    public readonly Dictionary<int, List<string>> queued = new Dictionary<int, List<string>>();

    public void SetAnimation(int trackIndex, string animationName, bool loop) {
      current[trackIndex] = animationName;
      queued[trackIndex] = new List<string>();
    }

    /// <summary>
    /// In Spine, an animation added to a track with nothing playing becomes current; here it only
    /// waits in the queue, and the loop and delay arguments are dropped.
    /// </summary>
    public void AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
      if (!queued.ContainsKey(trackIndex)) queued[trackIndex] = new List<string>();
      queued[trackIndex].Add(animationName);
    }

    public override string ToString() {
      return string.Join("; ", current.Select(t => t.Key + ": " + string.Join(" then ", new[] { t.Value }.Concat(queued[t.Key]))));
    }
  }

  public class Skeleton {
    public string skin;
    public readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

    public void SetSkin(string skinName) { skin = skinName; }
    public void SetAttachment(string slotName, string attachmentName) { attachments[slotName] = attachmentName; }

    public override string ToString() {
      return "skin " + skin + ", " + string.Join(", ", attachments.Select(a => a.Key + " " + a.Value));
    }
  }
}
