// Stand-in for the iTween animation library: ScaleFrom and RotateTo move the object a frame at a
// time (linear easing) and then send "oncomplete" to "oncompletetarget", as the library does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeInQuint, easeInBounce, easeInBack, easeOutBack }

    internal static readonly List<iTween> tweens = new List<iTween>();
    GameObject target;
    Hashtable args;
    Vector3 from, to;
    bool rotate;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Sets the scale given at once and brings it back to where it was over "time".</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 scale = target.transform.localScale;
        var tween = new iTween { target = target, args = args, from = Read(args, scale), to = scale };
        tween.duration = Convert.ToSingle(args["time"]);
        target.transform.localScale = tween.from;
        tweens.Add(tween);
    }

    /// <summary>Turns to the angles given, the others kept, over "time" or at "speed" degrees a second.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 angles = target.transform.eulerAngles;
        var tween = new iTween { target = target, args = args, from = angles, to = Read(args, angles), rotate = true };
        float turn = Enumerable.Range(0, 3).Max(i => Math.Abs(Mathf.LerpAngle(tween.from[i], tween.to[i], 1) - tween.from[i]));
        tween.duration = args.ContainsKey("speed") ? turn / Convert.ToSingle(args["speed"]) : Convert.ToSingle(args["time"]);
        tweens.Add(tween);
    }

    static Vector3 Read(Hashtable args, Vector3 current)
    {
        string[] axes = { "x", "y", "z" };
        for (int i = 0; i < 3; i++)
            if (args.ContainsKey(axes[i])) current[i] = Convert.ToSingle(args[axes[i]]);
        return current;
    }

    internal static void Tick()
    {
        foreach (iTween tween in tweens.ToList())
        {
            if (!tween.target)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float t = tween.duration <= 0 ? 1 : Mathf.Clamp01(tween.elapsed / tween.duration);
            Vector3 v = new Vector3();
            for (int i = 0; i < 3; i++)
                v[i] = tween.rotate ? Mathf.LerpAngle(tween.from[i], tween.to[i], t) : tween.from[i] + (tween.to[i] - tween.from[i]) * t;
            if (tween.rotate) tween.target.transform.eulerAngles = v;
            else tween.target.transform.localScale = v;
            if (t < 1) continue;
            tweens.Remove(tween);
            if (tween.args.ContainsKey("oncomplete"))
            {
                var receiver = (GameObject)(tween.args["oncompletetarget"] ?? tween.target);
                receiver.SendMessage((string)tween.args["oncomplete"]);
            }
        }
    }
}
