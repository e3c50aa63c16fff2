// The host's part of the engine: what Unity's input, NGUI's raycast, the physics contacts and the
// renderers would deliver to the game, here delivered on demand. Only active objects with an
// enabled collider get touches and contacts, as in the engine.
using UnityEngine;

public static class Host
{
    static Collider2D LiveCollider(GameObject go)
    {
        if (!go || !go.activeInHierarchy) return null;
        foreach (Collider2D c in go.GetComponents<Collider2D>())
        {
            if (c.enabled) return c;
        }
        return null;
    }

    /// <summary>
    /// A tap on a UI or scene object, as NGUI sends it: OnPress down, OnPress up, OnClick.
    /// Returns false when the object could not be hit.
    /// </summary>
    public static bool Tap(GameObject go)
    {
        if (LiveCollider(go) == null) return false;
        UICamera.currentObject = go;
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
        return true;
    }

    /// <summary>
    /// A finger put down on empty screen at a point (steering); NGUI then reports the camera as
    /// the object under the finger, and Unity reports the first touch as the mouse.
    /// </summary>
    public static void Touch(Vector2 screenPos)
    {
        UICamera.currentObject = Camera.main.gameObject;
        Input.mousePosition = screenPos;
        FingerGestures.Press(screenPos);
    }

    public static void Lift(Vector2 screenPos)
    {
        Input.mousePosition = screenPos;
        FingerGestures.Lift(screenPos);
    }

    /// <summary>
    /// Screen point beside the object: to its right when dx is positive, to its left otherwise.
    /// </summary>
    public static Vector2 Beside(GameObject go, float dx)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        return new Vector2(p.x + dx, p.y);
    }

    static bool Contact(GameObject a, GameObject b, string message)
    {
        Collider2D ca = LiveCollider(a), cb = LiveCollider(b);
        if (ca == null || cb == null) return false;
        a.SendMessage(message, cb);
        b.SendMessage(message, ca);
        return true;
    }

    public static bool Enter(GameObject trigger, GameObject other) { return Contact(trigger, other, "OnTriggerEnter2D"); }
    public static bool Stay(GameObject trigger, GameObject other) { return Contact(trigger, other, "OnTriggerStay2D"); }
    public static bool Exit(GameObject trigger, GameObject other) { return Contact(trigger, other, "OnTriggerExit2D"); }

    public static bool Collide(GameObject a, GameObject b)
    {
        Collider2D ca = LiveCollider(a), cb = LiveCollider(b);
        if (ca == null || cb == null) return false;
        a.SendMessage("OnCollisionEnter2D", new Collision2D(cb));
        b.SendMessage("OnCollisionEnter2D", new Collision2D(ca));
        return true;
    }

    /// <summary>
    /// The object's renderers come into or go out of the camera's view.
    /// </summary>
    public static void Show(GameObject go) { SetVisible(go, true); }
    public static void Hide(GameObject go) { SetVisible(go, false); }

    static void SetVisible(GameObject go, bool visible)
    {
        foreach (Renderer r in go.GetComponents<Renderer>()) r.isVisible = visible;
        go.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible");
    }
}
