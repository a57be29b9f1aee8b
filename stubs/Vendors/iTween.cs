// Stand-in for the iTween tweening library: Hash and MoveBy only, moving the object by x/y/z over "time" seconds
// in "space" (linear, Space.Self unless told).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount;
    float duration, elapsed;
    Space space;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        float Get(string key) => args.Contains(key) ? System.Convert.ToSingle(args[key]) : 0f;
        var tween = target.AddComponent<iTween>();
        tween.amount = new Vector3(Get("x"), Get("y"), Get("z"));
        tween.duration = args.Contains("time") ? Get("time") : 1f;
        tween.space = args.Contains("space") ? (Space)args["space"] : Space.Self;
    }

    void Update()
    {
        float step = Mathf.Min(Time.deltaTime, duration - elapsed);
        elapsed += step;
        transform.Translate(duration > 0 ? amount * (step / duration) : amount, space);
        if (elapsed >= duration) Destroy(this);
    }
}
