// A small working replacement for the iTween tween library: MoveTo in a straight line, run as a behaviour
// on the moved object, on the stand-in engine's frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    float elapsed;
    bool moving;
    Vector3 from;

    /// <summary>key, value, key, value…</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>
    /// Moves x and/or y to the given values over `time` seconds after `delay` seconds, in localPosition when
    /// `islocal` is true; then sends `oncomplete` to `oncompletetarget`, or to the moved object. A new MoveTo
    /// replaces the one still running on the object.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.args = args;
        tween.elapsed = 0;
        tween.moving = false;
    }

    float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    void Update()
    {
        if (args == null) return;
        elapsed += Time.deltaTime;
        float delay = Number("delay", 0), time = Number("time", 0);
        if (elapsed < delay) return;
        bool local = args["islocal"] is true;
        if (!moving) from = local ? transform.localPosition : transform.position;
        moving = true;
        float done = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
        float x = from.x + (Number("x", from.x) - from.x) * done, y = from.y + (Number("y", from.y) - from.y) * done;
        if (local) transform.localPosition = new Vector3(x, y, from.z);
        else transform.position = new Vector3(x, y, from.z);
        if (done < 1) return;
        var finished = args;
        args = null;
        if (finished["oncomplete"] is string message) ((finished["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message);
    }
}
