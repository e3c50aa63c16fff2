// Stand-in for iTween: MoveBy and MoveTo (along a path at a speed) really move the object, through
// an iTween component added to it that works in Update and removes itself at the end.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutQuad,
        easeInCubic,
        linear,
    }

    private EaseType m_EaseType;
    private float m_Time;
    private float m_Elapsed;
    private float m_Done; // eased share of the move already made
    private Vector3 m_Offset; // MoveBy: the whole move, in the object's own space
    private List<Vector3> m_Path; // MoveTo: world points from where it started

    /// <summary>
    /// A table of the name / value pairs given one after another.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>
    /// Moves target by "x", "y", "z" (int, float or double) over "time" seconds.
    /// </summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        var tween = Add(target, args);
        tween.m_Offset = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
        tween.m_Time = Number(args, "time");
    }

    /// <summary>
    /// Moves target from where it is through the "path" Transforms at "speed" units a second.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = Add(target, args);
        tween.m_Path = new List<Vector3> { target.transform.position };
        float length = 0f;
        foreach (var point in (Transform[])args["path"])
        {
            length += Vector3.Distance(tween.m_Path[tween.m_Path.Count - 1], point.position);
            tween.m_Path.Add(point.position);
        }
        tween.m_Time = length / Number(args, "speed");
    }

    /// <summary>
    /// Draws the path in the editor only: nothing here.
    /// </summary>
    public static void DrawPath(Transform[] path, Color color)
    {
    }

    static iTween Add(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        if (args.ContainsKey("easeType")) tween.m_EaseType = (EaseType)args["easeType"];
        return tween;
    }

    static float Number(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
    }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        float t = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
        float eased = Ease(t);
        if (m_Path == null)
        {
            transform.Translate(m_Offset * (eased - m_Done));
        }
        else
        {
            transform.position = PathPoint(eased);
        }
        m_Done = eased;
        if (t >= 1f) Destroy(this);
    }

    float Ease(float t)
    {
        switch (m_EaseType)
        {
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeInCubic: return t * t * t;
            default: return t;
        }
    }

    /// <summary>
    /// The point at this share of the path's length.
    /// </summary>
    Vector3 PathPoint(float share)
    {
        float length = 0f;
        for (int i = 1; i < m_Path.Count; i++) length += Vector3.Distance(m_Path[i - 1], m_Path[i]);
        float left = share * length;
        for (int i = 1; i < m_Path.Count; i++)
        {
            float leg = Vector3.Distance(m_Path[i - 1], m_Path[i]);
            if (left <= leg && leg > 0f) return Vector3.Lerp(m_Path[i - 1], m_Path[i], left / leg);
            left -= leg;
        }
        return m_Path[m_Path.Count - 1];
    }
}
