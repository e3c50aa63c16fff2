// Stand-in for FingerGestures: one finger. The host presses and lifts it at a screen point; while
// the component is enabled (the on/off switch) that sets the finger's position and sends
// OnFingerDown / OnFingerUp with a FingerEvent to every active object that handles them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class FingerEvent
{
    public Vector2 Position;
}

public class FingerGestures : MonoBehaviour
{
    public class Finger
    {
        public Vector2 Position;
    }

    private static FingerGestures s_Instance;
    private static readonly Finger s_Finger = new Finger();

    /// <summary>
    /// The one FingerGestures object, made on first use and kept across scene loads.
    /// </summary>
    public static FingerGestures Instance
    {
        get
        {
            if (s_Instance == null)
            {
                var go = new GameObject("FingerGestures");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<FingerGestures>();
            }
            return s_Instance;
        }
    }

    public static Finger GetFinger(int index)
    {
        return s_Finger;
    }

    /// <summary>
    /// Host hook: the finger goes down at screenPos.
    /// </summary>
    public static void Press(Vector2 screenPos)
    {
        Send("OnFingerDown", screenPos);
    }

    /// <summary>
    /// Host hook: the finger comes up at screenPos.
    /// </summary>
    public static void Lift(Vector2 screenPos)
    {
        Send("OnFingerUp", screenPos);
    }

    static void Send(string message, Vector2 screenPos)
    {
        if (!Instance.enabled) return;
        s_Finger.Position = screenPos;
        var fingerEvent = new FingerEvent { Position = screenPos };
        var receivers = new List<GameObject>();
        foreach (var behaviour in FindObjectsOfType<MonoBehaviour>())
        {
            var handler = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (handler != null && behaviour.gameObject.activeInHierarchy && !receivers.Contains(behaviour.gameObject))
                receivers.Add(behaviour.gameObject);
        }
        foreach (var go in receivers)
        {
            go.SendMessage(message, fingerEvent);
        }
    }
}
