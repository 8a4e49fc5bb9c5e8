// Stands in for the iTween animation plug-in: Hash builds the argument table from key/value pairs;
// MoveTo adds (or reuses) an iTween component on the object that moves it to "position" over
// "time" seconds, a step each frame ("isLocal": local position; "easetype" shapes the path).
// The punch and shake calls swing the object and bring it back to where it was: here they leave
// it where it was.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeInOutBack }

    /// <summary>The table of alternating key/value pairs; keys are matched ignoring case, as iTween does.</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs key/value pairs");
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2) table[(string)args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.isLocal = args.ContainsKey("isLocal") && Convert.ToBoolean(args["isLocal"]);
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        tween.to = args.ContainsKey("position") ? (Vector3)args["position"] : tween.from;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.ease = args.ContainsKey("easetype") ? (EaseType?)args["easetype"] : null;
        tween.elapsed = 0f;
        tween.enabled = true;
    }

    public static void PunchPosition(GameObject target, Hashtable args) { }
    public static void PunchRotation(GameObject target, Hashtable args) { }
    public static void PunchScale(GameObject target, Hashtable args) { }
    public static void PunchScale(GameObject target, Vector3 amount, float time) { }
    public static void ShakeRotation(GameObject target, Vector3 amount, float time) { }

    Vector3 from, to;
    bool isLocal;
    float duration, elapsed;
    EaseType? ease;

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
        Vector3 p = t >= 1f ? to : from + (to - from) * Ease(t);
        if (isLocal) transform.localPosition = p; else transform.position = p;
        if (t >= 1f) enabled = false;
    }

    /// <summary>Fraction of the way at time fraction t (linear when no ease type is given).</summary>
    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeInOutBack:
                const float s = 1.70158f * 1.525f;
                if (t < 0.5f) { float u = 2f * t; return 0.5f * (u * u * ((s + 1f) * u - s)); }
                else { float u = 2f * t - 2f; return 0.5f * (u * u * ((s + 1f) * u + s) + 2f); }
            default: return t;
        }
    }
}
