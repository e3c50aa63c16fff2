/*
 * Get returns the VisibleEvent already on the object or adds one, so repeated calls share a single
 * component. Unity's OnBecameVisible and OnBecameInvisible messages then raise the matching event,
 * but only when it has subscribers.
 */
using UnityEngine;

/// <summary>
/// Passes the renderer's visibility messages on as events.
/// </summary>
public class VisibleEvent : MonoBehaviour
{
    public event System.Action Event_BecameVisible;
    public event System.Action Event_BecameInvisible;

    public static VisibleEvent Get(GameObject go)
    {
        var visibleEvent = go.GetComponent<VisibleEvent>();
        if (visibleEvent == null)
        {
            visibleEvent = go.AddComponent<VisibleEvent>();
        }
        return visibleEvent;
    }

    void OnBecameVisible()
    {
        if (Event_BecameVisible != null)
        {
            Event_BecameVisible();
        }
    }

    void OnBecameInvisible()
    {
        if (Event_BecameInvisible != null)
        {
            Event_BecameInvisible();
        }
    }
}
