// Stand-in for LeanTween: tweens on values, transforms and alphas, advanced after the scripts' Update by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> s_tweens = new List<LTDescr>();
    private static int s_lastId;

    static LeanTween()
    {
        PlayerLoopHooks.Update += Tick;
        PlayerLoopHooks.Reset += () =>
        {
            s_tweens.Clear();
            s_lastId = 0;
        };
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return FloatTween(gameObject, gameObject, time, () => from, null, to);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time)?.setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, Action<float, float> callOnUpdateRatio, float from, float to, float time)
    {
        return value(gameObject, from, to, time)?.setOnUpdateRatio(callOnUpdateRatio);
    }

    public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time)
    {
        return Vector3Tween(gameObject, gameObject, time, () => from, null, v => to);
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = Push(gameObject, gameObject, time);
        if (d == null)
        {
            return null;
        }
        d.apply = e => d.UpdateColor(new Color(
            from.r + (to.r - from.r) * e,
            from.g + (to.g - from.g) * e,
            from.b + (to.b - from.b) * e,
            from.a + (to.a - from.a) * e), e);
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = Tr(gameObject);
        return Vector3Tween(gameObject, gameObject, time, () => tr.position, v => tr.position = v, v => to);
    }

    // Moves to where the target transform is, following it if it moves meanwhile.
    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        Transform tr = Tr(gameObject);
        LTDescr d = Push(gameObject, gameObject, time);
        if (d == null)
        {
            return null;
        }
        Vector3 from = Vector3.zero;
        d.start = () => from = tr.position;
        d.apply = e =>
        {
            Vector3 v = to == null ? tr.position : from + (to.position - from) * e;
            tr.position = v;
            d.UpdateVector3(v, e);
        };
        return d;
    }

    // A RectTransform moves by its anchored position (here, with the anchors at the parent's centre, its local position).
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Vector3Tween(Go(rectTrans), rectTrans, time,
            () => rectTrans.localPosition, v => rectTrans.localPosition = v, v => to);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = Tr(gameObject);
        return Vector3Tween(gameObject, gameObject, time, () => tr.localPosition, v => tr.localPosition = v, v => to);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform tr = Tr(gameObject);
        return FloatTween(gameObject, gameObject, time, () => tr.localPosition.x, x =>
        {
            Vector3 p = tr.localPosition;
            p.x = x;
            tr.localPosition = p;
        }, to);
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        return FloatTween(Go(rectTrans), rectTrans, time, () => rectTrans.anchoredPosition.x, x =>
        {
            Vector2 p = rectTrans.anchoredPosition;
            p.x = x;
            rectTrans.anchoredPosition = p;
        }, to);
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        return FloatTween(Go(rectTrans), rectTrans, time, () => rectTrans.anchoredPosition.y, y =>
        {
            Vector2 p = rectTrans.anchoredPosition;
            p.y = y;
            rectTrans.anchoredPosition = p;
        }, to);
    }

    public static LTDescr moveSpline(GameObject gameObject, LTSpline to, float time)
    {
        Transform tr = Tr(gameObject);
        LTDescr d = Push(gameObject, gameObject, time);
        if (d == null)
        {
            return null;
        }
        d.apply = e =>
        {
            tr.position = to.point(e);
            d.UpdateVector3(tr.position, e);
        };
        return d;
    }

    // Turns the Euler angles to the given ones, each the short way round.
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = Tr(gameObject);
        return Vector3Tween(gameObject, gameObject, time, () => tr.eulerAngles, v => tr.eulerAngles = v, from => ClosestAngles(from, to));
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = Tr(gameObject);
        return Vector3Tween(gameObject, gameObject, time, () => tr.localEulerAngles, v => tr.localEulerAngles = v, from => ClosestAngles(from, to));
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        Transform tr = Tr(gameObject);
        return FloatTween(gameObject, gameObject, time, () => tr.eulerAngles.y, y =>
        {
            Vector3 e = tr.eulerAngles;
            e.y = y;
            tr.eulerAngles = e;
        }, to, true);
    }

    // Turns by add degrees about a world axis through the object's position.
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform tr = Tr(gameObject);
        Quaternion origin = Quaternion.identity;
        return FloatTween(gameObject, gameObject, time, () =>
        {
            origin = tr.rotation;
            return 0f;
        }, angle => tr.rotation = Quaternion.AngleAxis(angle, axis) * origin, add);
    }

    // Turns by add degrees about an axis of the object's own.
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform tr = Tr(gameObject);
        Quaternion origin = Quaternion.identity;
        return FloatTween(gameObject, gameObject, time, () =>
        {
            origin = tr.localRotation;
            return 0f;
        }, angle => tr.localRotation = origin * Quaternion.AngleAxis(angle, axis), add);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = Tr(gameObject);
        return Vector3Tween(gameObject, gameObject, time, () => tr.localScale, v => tr.localScale = v, v => to);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform tr = Tr(gameObject);
        return FloatTween(gameObject, gameObject, time, () => tr.localScale.x, x =>
        {
            Vector3 s = tr.localScale;
            s.x = x;
            tr.localScale = s;
        }, to);
    }

    // Fades the object's sprite (or, on a UI object, its graphic) to the alpha.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        // Only the object's own SpriteRenderer, or else its UI Graphic, is faded in this stub;
        // LeanTween also fades the material colour of an ordinary renderer, which this stub leaves
        // as it is.
        SpriteRenderer sprite = gameObject == null ? null : gameObject.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            return FloatTween(gameObject, gameObject, time, () => sprite.color.a, a =>
            {
                Color c = sprite.color;
                c.a = a;
                sprite.color = c;
            }, to);
        }
        return alpha(gameObject == null ? null : gameObject.GetComponent<RectTransform>(), to, time);
    }

    // Fades the UI graphic (image, text) on the RectTransform to the alpha.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        UnityEngine.UI.Graphic graphic = rectTrans == null ? null : rectTrans.GetComponent<UnityEngine.UI.Graphic>();
        return FloatTween(Go(rectTrans), rectTrans, time, () => graphic != null ? graphic.color.a : 1f, a =>
        {
            if (graphic != null)
            {
                Color c = graphic.color;
                c.a = a;
                graphic.color = c;
            }
        }, to);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return FloatTween(Go(canvasGroup), canvasGroup, time, () => canvasGroup.alpha, a => canvasGroup.alpha = a, to);
    }

    // Shows the sprites one after another on the RectTransform's image, frameTime seconds each.
    public static LTDescr play(RectTransform rectTransform, Sprite[] sprites, float frameTime)
    {
        UnityEngine.UI.Image image = rectTransform == null ? null : rectTransform.GetComponent<UnityEngine.UI.Image>();
        LTDescr d = Push(Go(rectTransform), rectTransform, frameTime * sprites.Length);
        if (d == null)
        {
            return null;
        }
        d.apply = e =>
        {
            if (image != null && sprites.Length > 0)
            {
                image.sprite = sprites[Mathf.Clamp((int)(e * sprites.Length), 0, sprites.Length - 1)];
            }
            d.UpdateFloat(e);
        };
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        LTDescr d = new LTDescr(++s_lastId, null, null, delayTime);
        s_tweens.Add(d);
        return d.setOnComplete(callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Push(gameObject, gameObject, delayTime)?.setOnComplete(callback);
    }

    public static bool isTweening(int uniqueId)
    {
        return Find(uniqueId) != null;
    }

    public static void pause(int uniqueId)
    {
        Find(uniqueId)?.pause();
    }

    public static void resume(int uniqueId)
    {
        Find(uniqueId)?.resume();
    }

    public static void cancel(int uniqueId)
    {
        cancel(uniqueId, false);
    }

    public static void cancel(int uniqueId, bool callOnComplete)
    {
        LTDescr d = Find(uniqueId);
        if (d == null)
        {
            return;
        }
        d.removed = true;
        if (callOnComplete)
        {
            d.CallOnComplete();
        }
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in s_tweens)
        {
            if (!d.removed && d.gameObject is object && ReferenceEquals(d.gameObject, gameObject))
            {
                d.removed = true;
            }
        }
    }

    public static void cancel(RectTransform rect)
    {
        if (rect != null)
        {
            cancel(rect.gameObject);
        }
    }

    private static Transform Tr(GameObject gameObject)
    {
        return gameObject == null ? null : gameObject.transform;
    }

    private static GameObject Go(Component component)
    {
        return component == null ? null : component.gameObject;
    }

    internal static LTDescr Push(GameObject gameObject, UnityEngine.Object target, float time)
    {
        // as LeanTween does, no tween is made for a missing or destroyed object
        if (target == null)
        {
            return null;
        }
        LTDescr d = new LTDescr(++s_lastId, gameObject, target, time);
        s_tweens.Add(d);
        return d;
    }

    // A tween of one float from get() (read when it starts) to to; angle tweens go the short way round.
    private static LTDescr FloatTween(GameObject gameObject, UnityEngine.Object target, float time, Func<float> get, Action<float> set, float to, bool angle = false)
    {
        LTDescr d = Push(gameObject, target, time);
        if (d == null)
        {
            return null;
        }
        float from = 0f;
        float end = to;
        d.start = () =>
        {
            from = get();
            end = angle ? ClosestAngle(from, to) : to;
        };
        d.apply = e =>
        {
            float v = from + (end - from) * e;
            set?.Invoke(v);
            d.UpdateFloat(v);
        };
        return d;
    }

    private static LTDescr Vector3Tween(GameObject gameObject, UnityEngine.Object target, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> to)
    {
        LTDescr d = Push(gameObject, target, time);
        if (d == null)
        {
            return null;
        }
        Vector3 from = Vector3.zero;
        Vector3 end = Vector3.zero;
        d.start = () =>
        {
            from = get();
            end = to(from);
        };
        d.apply = e =>
        {
            Vector3 v = from + (end - from) * e;
            set?.Invoke(v);
            d.UpdateVector3(v, e);
        };
        return d;
    }

    private static float ClosestAngle(float from, float to)
    {
        return from + (Mathf.Repeat(to - from + 180f, 360f) - 180f);
    }

    private static Vector3 ClosestAngles(Vector3 from, Vector3 to)
    {
        return new Vector3(ClosestAngle(from.x, to.x), ClosestAngle(from.y, to.y), ClosestAngle(from.z, to.z));
    }

    private static LTDescr Find(int uniqueId)
    {
        foreach (LTDescr d in s_tweens)
        {
            if (d.id == uniqueId && !d.removed)
            {
                return d;
            }
        }
        return null;
    }

    private static void Tick()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in s_tweens.ToArray())
        {
            if (d.removed)
            {
                continue;
            }
            // An exception from one step drops only that tween and is logged, so the other tweens
            // still run this frame; LeanTween itself does not catch exceptions thrown from its
            // callbacks.
            try
            {
                d.Step(dt);
            }
            catch (Exception e)
            {
                d.removed = true;
                Debug.LogException(e);
            }
        }
        s_tweens.RemoveAll(d => d.removed);
    }

    internal static float Linear(float t)
    {
        return t;
    }

    internal static float EaseOutBounce(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    internal static Func<float, float> EaseFor(LeanTweenType type)
    {
        const float back = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeOutQuad:
                return t => 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInCubic:
                return t => t * t * t;
            case LeanTweenType.easeInOutCubic:
                return t => t < 0.5f ? 4f * t * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) * (2f - 2f * t) / 2f;
            case LeanTweenType.easeInSine:
                return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutBack:
                return t => 1f + (back + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + back * (t - 1f) * (t - 1f);
            case LeanTweenType.easeInOutBack:
                return t =>
                {
                    const float s = back * 1.525f;
                    return t < 0.5f
                        ? (2f * t) * (2f * t) * ((s + 1f) * 2f * t - s) / 2f
                        : ((2f * t - 2f) * (2f * t - 2f) * ((s + 1f) * (2f * t - 2f) + s) + 2f) / 2f;
                };
            // Any other ease type also falls back to a straight line in this stub, while LeanTween
            // gives each of its other ease types its own curve.
            default:
                // linear, and pingPong (a loop kind, not a curve)
                return Linear;
        }
    }
}
