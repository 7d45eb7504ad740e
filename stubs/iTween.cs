// Stand-in for iTween (the Unity tweening script, not to be had here): Hash, MoveTo (position, time, delay, easetype) and Stop only.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Eases position only, starting from where the object stands once any delay ends, with linear,
/// easeInQuad or easeOutQuad curves, whereas real iTween has many more curves and tween kinds.
/// </summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, delay, elapsed;
    string easeType;
    bool running, started;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    // One tween per object: a new MoveTo replaces the running one.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        tween.to = (Vector3)args["position"];
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.easeType = args["easetype"] as string;
        tween.elapsed = 0;
        tween.started = false;
        tween.running = true;
    }

    public static void Stop(GameObject target)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween != null) tween.running = false;
    }

    void Update()
    {
        if (!running) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started) {
            started = true;
            from = transform.position;
        }
        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        float e = easeType == "easeOutQuad" ? -t * (t - 2) : easeType == "easeInQuad" ? t * t : t;
        transform.position = Vector3.Lerp(from, to, e);
        if (t >= 1) running = false;
    }
}
