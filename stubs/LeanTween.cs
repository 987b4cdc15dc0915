// Stand-in for the LeanTween tweening library: timed tweens advanced on the engine's frame loop, with linear easing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    easeInOutCirc,
    easeShake,
    easeInQuad,
    easeOutBounce,
    easeOutQuad,
    easeInExpo
}

/// <summary>
/// One tween: its value runs from where the target stands when it begins to its end value, over its time.
/// </summary>
public class LTDescr
{
    internal GameObject target;
    internal float time;
    internal Func<Vector3> getStart;
    internal Func<Vector3, Vector3> getEnd;
    internal Action<Vector3> apply;
    internal bool cancelled;
    private Vector3 start;
    private Vector3 end;
    private bool begun;
    private float passed;
    private int repeat = 1;
    private Action onComplete;
    private Action<float> onUpdate;

    /// <summary>
    /// The ease type is ignored, so every tween here is linear; LeanTween applies the chosen curve.
    /// </summary>
    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>Plays the tween this many times; -1 until it is cancelled.</summary>
    public LTDescr setRepeat(int repeat)
    {
        this.repeat = repeat;
        return this;
    }

    /// <summary>Each repeat starts again from the start value.</summary>
    public LTDescr setLoopClamp()
    {
        return this;
    }

    public LTDescr setTo(Vector3 to)
    {
        getEnd = from => to;
        if (begun) end = to;
        return this;
    }

    /// <summary>Moves the tween on; true once it has ended and completed.</summary>
    internal bool Advance(float deltaTime)
    {
        if (!begun)
        {
            begun = true;
            start = getStart();
            end = getEnd(start);
        }
        passed += deltaTime;
        float ratio = time <= 0 ? 1 : Mathf.Min(passed / time, 1);
        Vector3 value = start + (end - start) * ratio;
        apply(value);
        if (onUpdate != null) onUpdate(value.x);
        if (ratio < 1) return false;
        if (repeat < 0 || --repeat > 0)
        {
            passed = 0;
            return false;
        }
        if (onComplete != null) onComplete();
        return true;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static Coroutine loop;

    private static LTDescr Add(GameObject target, float time, Func<Vector3> getStart, Func<Vector3, Vector3> getEnd, Action<Vector3> apply)
    {
        if (loop == null || loop.done)
        {
            tweens.Clear();
            loop = StandInRunner.Run(Loop());
        }
        LTDescr tween = new LTDescr { target = target, time = time, getStart = getStart, getEnd = getEnd, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    private static IEnumerator Loop()
    {
        while (true)
        {
            yield return null;
            foreach (LTDescr tween in tweens.ToArray())
            {
                if (tween.cancelled || tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                try
                {
                    if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
                }
                catch (Exception exception)
                {
                    tweens.Remove(tween);
                    EnginePlayer.LogError(exception);
                }
            }
        }
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return moveLocal(rectTrans.gameObject, to, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, time, () => transform.localPosition, from => to, value => transform.localPosition = value);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return scale(rectTrans.gameObject, to, time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, time, () => transform.localScale, from => to, value => transform.localScale = value);
    }

    /// <summary>Turns the object about its z axis to the given angle.</summary>
    public static LTDescr rotate(RectTransform rectTrans, float to, float time)
    {
        Transform transform = rectTrans;
        return Add(rectTrans.gameObject, time, () => Vector3.one * transform.localRotation.eulerAngles.z, from => Vector3.one * to,
            value => transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, value.z)));
    }

    public static LTDescr rotateAround(RectTransform rectTrans, Vector3 axis, float add, float time)
    {
        return rotateAroundLocal(rectTrans.gameObject, axis, add, time);
    }

    /// <summary>Turns the object by the given degrees about the axis.</summary>
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, time, () => transform.localRotation.eulerAngles, from => from + axis * add, value => transform.localRotation = Quaternion.Euler(value));
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, () => Vector3.one * from, start => Vector3.one * to, value => { });
    }

    /// <summary>Fades the object's SpriteRenderer, or else its Image.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () => Vector3.one * GetColor(gameObject).a, from => Vector3.one * to, value =>
        {
            Color color = GetColor(gameObject);
            SetColor(gameObject, new Color(color.r, color.g, color.b, value.x));
        });
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return alpha(rectTrans.gameObject, to, time);
    }

    /// <summary>Tints the object's SpriteRenderer, or else its Image, keeping its alpha.</summary>
    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        GameObject gameObject = rectTrans.gameObject;
        return Add(gameObject, time, () =>
        {
            Color start = GetColor(gameObject);
            return new Vector3(start.r, start.g, start.b);
        }, from => new Vector3(to.r, to.g, to.b),
            value => SetColor(gameObject, new Color(value.x, value.y, value.z, GetColor(gameObject).a)));
    }

    /// <summary>Stops the object's tweens without completing them.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens)
        {
            if (tween.target == (object)gameObject) tween.cancelled = true;
        }
    }

    public static void cancel(RectTransform rectTrans)
    {
        cancel(rectTrans.gameObject);
    }

    private static Color GetColor(GameObject gameObject)
    {
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        if (renderer != null) return renderer.color;
        Graphic graphic = gameObject.GetComponent<Graphic>();
        return graphic != null ? graphic.color : Color.white;
    }

    private static void SetColor(GameObject gameObject, Color color)
    {
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        if (renderer != null) renderer.color = color;
        Graphic graphic = gameObject.GetComponent<Graphic>();
        if (graphic != null) graphic.color = color;
    }
}
