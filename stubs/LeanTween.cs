// Small working replacement for LeanTween, written from this project's calls: tweens of a
// GameObject's rotation, position and scale and of an Image's alpha, advanced every frame by
// Time.deltaTime on a kept object, as LeanTween does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only four of LeanTween's ease types exist in this stub; the real library has many more.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInOutSine,
    easeOutSine,
    easeInOutExpo
}

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal Action<Vector3> set;
    internal float time;
    float passed;
    LeanTweenType ease;
    int pingPongLoops;
    Action onComplete;

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    /// <summary>
    /// Each loop goes to the target and back to the start.
    /// </summary>
    public LTDescr setLoopPingPong(int loops)
    {
        pingPongLoops = loops;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>
    /// Returns true once the tween has ended.
    /// </summary>
    internal bool Advance(float deltaTime)
    {
        passed += deltaTime;
        var length = pingPongLoops > 0 ? time * 2 * pingPongLoops : time;
        var t = MathF.Min(passed, length) / time;
        if (pingPongLoops > 0)
            t = 1 - MathF.Abs(t % 2 - 1);
        set(Vector3.Lerp(from, to, Ease(t)));
        if (passed < length)
            return false;
        onComplete?.Invoke();
        return true;
    }

    float Ease(float t) => ease switch
    {
        LeanTweenType.easeInOutSine => (1 - MathF.Cos(MathF.PI * t)) / 2,
        LeanTweenType.easeOutSine => MathF.Sin(MathF.PI * t / 2),
        LeanTweenType.easeInOutExpo => t <= 0 ? 0 : t >= 1 ? 1 : t < .5f ? MathF.Pow(2, 20 * t - 10) / 2 : (2 - MathF.Pow(2, 10 - 20 * t)) / 2,
        _ => t
    };
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>
    /// Turns each axis the short way round.
    /// </summary>
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        var from = t.localEulerAngles;
        to = from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
        return Add(gameObject, from, to, time, v => t.localEulerAngles = v);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) => MoveLocal(gameObject, new Vector3(1, 0, 0), to, time);

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => MoveLocal(gameObject, Vector3.up, to, time);

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) => MoveLocal(gameObject, Vector3.forward, to, time);

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, t.position, to, time, v => t.position = v);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, t.localScale, to, time, v => t.localScale = v);
    }

    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        var image = rectTransform.GetComponent<Image>();
        return Add(rectTransform.gameObject, Vector3.one * image.color.a, Vector3.one * to, time, v => image.color.a = v.x);
    }

    public static void cancel(GameObject gameObject)
    {
        if (runner)
            runner.tweens.RemoveAll(t => t.target == gameObject);
    }

    /// <summary>
    /// Moves one axis alone, so tweens of the other axes run beside it.
    /// </summary>
    static LTDescr MoveLocal(GameObject gameObject, Vector3 axis, float to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, axis * Vector3.Dot(t.localPosition, axis), axis * to, time, v => t.localPosition += v - axis * Vector3.Dot(t.localPosition, axis));
    }

    static LTDescr Add(GameObject target, Vector3 from, Vector3 to, float time, Action<Vector3> set)
    {
        if (!runner)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        var tween = new LTDescr { target = target, from = from, to = to, time = time, set = set };
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (tweens.Contains(tween) && tween.Advance(Time.deltaTime))
                tweens.Remove(tween);
        }
    }
}
