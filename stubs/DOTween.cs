// Stand-in for the DOTween tween engine plug-in (namespace DG.Tweening): a small working replacement
// with only the calls the game makes. Values move from where they are to the end value over the
// duration, in scaled time unless the tween is independent; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
  public delegate void TweenCallback();

  public enum Ease { Linear, InSine, OutQuad }

  public enum LogBehaviour { Default, Verbose, ErrorsOnly }

  public class Tween {
    internal UnityEngine.Object target;
    internal float duration, elapsed;
    internal bool isIndependentUpdate;
    internal Ease ease = Ease.OutQuad;
    internal Action<float> apply;
    internal TweenCallback onComplete;

    internal float Eased(float t) {
      switch (ease) {
        case Ease.Linear: return t;
        case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
        default: return t * (2f - t);
      }
    }
  }

  public class Tweener : Tween { }

  public interface IDOTweenInit {
    IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
  }

  public static class DOTween {
    static TweenRunner runner;

    class Settings : IDOTweenInit {
      public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
    }

    /// <summary>
    /// Init and SetCapacity ignore their arguments in this stub; DOTween applies the recycling,
    /// safe mode, log behaviour and capacity settings.
    /// </summary>
    public static IDOTweenInit Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { return new Settings(); }

    internal static T Add<T>(T tween) where T : Tween {
      if (runner == null) {
        runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
        UnityEngine.Object.DontDestroyOnLoad(runner);
      }
      runner.tweens.Add(tween);
      return tween;
    }
  }

  class TweenRunner : MonoBehaviour {
    internal readonly List<Tween> tweens = new List<Tween>();

    void Update() {
      foreach (Tween t in tweens.ToList()) {
        if (!ReferenceEquals(t.target, null) && !t.target) {
          tweens.Remove(t);
          continue;
        }
        t.elapsed += t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
        float done = t.duration > 0f ? Math.Min(1f, t.elapsed / t.duration) : 1f;
        if (t.apply != null) t.apply(t.Eased(done));
        if (done >= 1f) {
          tweens.Remove(t);
          if (t.onComplete != null) t.onComplete();
        }
      }
    }
  }

  public static class ShortcutExtensions {
    static Tweener To(UnityEngine.Object target, float duration, Action<float> apply) {
      return DOTween.Add(new Tweener { target = target, duration = duration, apply = apply });
    }

    public static Tweener DOMoveX(this Transform target, float endValue, float duration) {
      float from = target.position.x;
      return To(target, duration, t => { Vector3 p = target.position; p.x = from + (endValue - from) * t; target.position = p; });
    }

    public static Tweener DOMoveY(this Transform target, float endValue, float duration) {
      float from = target.position.y;
      return To(target, duration, t => { Vector3 p = target.position; p.y = from + (endValue - from) * t; target.position = p; });
    }

    public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
      Vector3 from = target.localScale;
      return To(target, duration, t => target.localScale = from + (endValue - from) * t);
    }

    public static Tweener DOScaleY(this Transform target, float endValue, float duration) {
      float from = target.localScale.y;
      return To(target, duration, t => { Vector3 s = target.localScale; s.y = from + (endValue - from) * t; target.localScale = s; });
    }

    public static Tweener DOFade(this Image target, float endValue, float duration) {
      float from = target.color.a;
      return To(target, duration, t => { Color c = target.color; c.a = from + (endValue - from) * t; target.color = c; });
    }
  }

  public static class TweenSettingsExtensions {
    public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
  }

  public static class DOVirtual {
    public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) {
      return DOTween.Add(new Tween { duration = delay, onComplete = callback, isIndependentUpdate = ignoreTimeScale });
    }
  }
}
