// Replacement for the iTween tweening plug-in, written from this game's calls only (not the plug-in's code).
// One component per running tween on the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Rotate, Scale, Fade, Punch, Shake }

    /// <summary>False pauses the tween, true resumes it.</summary>
    public bool isRunning = true;

    Kind kind;
    Hashtable args;
    float duration, elapsed;
    bool islocal, unscaled, reverse, done;
    EaseType ease;
    LoopType loop;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
    /// <summary>Fades the alpha of the object's renderer's material colour.</summary>
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }
    /// <summary>A jolt of the scale by x, y, z that dies away back to the scale it had.</summary>
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }
    /// <summary>Random offsets of the position within amount that die away over time.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.Shake, Hash("x", amount.x, "y", amount.y, "z", amount.z, "time", time));
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
            if (running.kind == kind && !running.done) { running.done = true; Destroy(running); }
        iTween tween = target.AddComponent<iTween>();
        tween.Init(kind, args);
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Init(Kind kind, Hashtable args)
    {
        this.kind = kind;
        this.args = args;
        duration = Number(args, "time", 1f);
        islocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        unscaled = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        // Only linear and spring exist here, and linear is the default, whereas iTween's own
        // default ease is easeOutExpo.
        ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        from = Current();
        if (kind == Kind.Punch || kind == Kind.Shake) to = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
        else if (kind == Kind.Fade) to = new Vector3(Number(args, "alpha", from.x), 0, 0);
        else to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
        if (duration <= 0) { Apply(1); Finish(); }
    }

    Vector3 Current()
    {
        switch (kind)
        {
            case Kind.Move: case Kind.Shake: return islocal ? transform.localPosition : transform.position;
            case Kind.Rotate: return islocal ? transform.localEulerAngles : transform.eulerAngles;
            // Only this object's own renderer is faded here, whereas iTween's FadeTo also fades
            // the children unless includechildren is false.
            case Kind.Fade:
                Renderer r = GetComponent<Renderer>();
                return new Vector3(r == null ? 1 : r.material.color.a, 0, 0);
            default: return transform.localScale;
        }
    }

    void Apply(float t)
    {
        float e = ease == EaseType.spring ? 1 - Mathf.Cos(2.5f * Mathf.PI * t) * Mathf.Exp(-5 * t) : t;
        if (t >= 1) e = 1;
        switch (kind)
        {
            case Kind.Move:
                Vector3 p = from + (to - from) * e;
                if (islocal) transform.localPosition = p; else transform.position = p;
                break;
            case Kind.Rotate:
                Vector3 a = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x) * e, from.y + Mathf.DeltaAngle(from.y, to.y) * e, from.z + Mathf.DeltaAngle(from.z, to.z) * e);
                if (islocal) transform.localEulerAngles = a; else transform.eulerAngles = a;
                break;
            case Kind.Scale:
                transform.localScale = from + (to - from) * e;
                break;
            case Kind.Fade:
                Renderer r = GetComponent<Renderer>();
                if (r == null) break;
                Color c = r.material.color;
                c.a = from.x + (to.x - from.x) * e;
                r.material.color = c;
                break;
            case Kind.Punch:
                transform.localScale = from + to * (Mathf.Sin(3 * Mathf.PI * t) * (1 - t));
                break;
            case Kind.Shake:
                Vector3 s = t >= 1 ? Vector3.zero : new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) * (1 - t);
                if (islocal) transform.localPosition = from + s; else transform.position = from + s;
                break;
        }
    }

    void Update()
    {
        if (done || !isRunning) return;
        elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration + 1e-5f);
        Apply(reverse ? 1 - t : t);
        if (t < 1) return;
        if (loop == LoopType.none) { Finish(); return; }
        elapsed = 0;
        if (loop == LoopType.pingPong) reverse = !reverse;
    }

    void Finish()
    {
        done = true;
        Destroy(this);
        if (!args.ContainsKey("oncomplete")) return;
        GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        // The message is sent with no argument, unlike iTween, which passes oncompleteparams when
        // it is given.
        receiver.SendMessage((string)args["oncomplete"]);
    }
}
