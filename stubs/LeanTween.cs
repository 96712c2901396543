// Replacement for the LeanTween tweening library: the calls the scripts make, written from them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, passed;
    internal bool rotate, local;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Moves one frame on; true once it has reached its target.</summary>
    internal bool Advance(float deltaTime)
    {
        passed += deltaTime;
        Vector3 value = Vector3.Lerp(from, to, time > 0 ? passed / time : 1f);
        Transform t = target.transform;
        if (rotate)
            t.localRotation = Quaternion.Euler(value);
        else if (local)
            t.localPosition = value;
        else
            t.position = value;
        return passed >= time;
    }
}

/// <summary>Runs the tweens each frame, linear, from the object's current value to the target.</summary>
public class LeanTween : MonoBehaviour
{
    static LeanTween instance;
    /// <summary>
    /// An unbounded list, unlike LeanTween, whose init sets up a fixed number of tween slots, 400
    /// by default, and logs an error when they run out.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static void init()
    {
        if (instance == null)
        {
            tweens.Clear();
            instance = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localRotation.eulerAngles;
        if (from.z > 180f)
            from.z -= 360f;
        return Add(new LTDescr { target = gameObject, from = from, to = to, time = time, rotate = true });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { target = gameObject, from = gameObject.transform.position, to = to, time = time });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { target = gameObject, from = gameObject.transform.localPosition, to = to, time = time, local = true });
    }

    static LTDescr Add(LTDescr tween)
    {
        init();
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.target == null)
                tweens.Remove(tween);
            else if (tween.Advance(Time.deltaTime))
            {
                tweens.Remove(tween);
                if (tween.onComplete != null)
                    tween.onComplete();
            }
        }
    }
}
