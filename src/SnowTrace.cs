/*
 * Shows a three-part trace when a collider named SnowTraceTrigger enters, growing the back and
 * front parts to full scale over 0.2 s, and hides it again once the face part is reported
 * invisible.
 */
using UnityEngine;

public class SnowTrace : MonoBehaviour
{
    public GameObject traceBack;
    public GameObject traceFront;
    public GameObject traceFace;

    private bool isVisible;

    private void Start()
    {
        // 响应雪痕的触发
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.name == "SnowTraceTrigger")
            {
                // isVisible keeps a second entry from restarting the tween while the trace is
                // already shown.
                if (!isVisible)
                {
                    isVisible = true;
                    traceBack.SetActive(true);
                    traceFront.SetActive(true);
                    traceFace.SetActive(true);
                    TweenScale.Begin(traceBack, 0.2f, Vector2.one);
                    TweenScale.Begin(traceFront, 0.2f, Vector2.one);
                }
            }
        };

        // 响应离开相机的进程
        VisibleEvent.Get(traceFace).Event_BecameInvisible += () =>
        {
            if (isVisible)
            {
                isVisible = false;
                // Flattening y to 0 before deactivating makes the next reveal grow from flat up to
                // full scale.
                traceBack.transform.localScale = new Vector2(1, 0);
                traceFront.transform.localScale = new Vector2(1, 0);
                traceBack.SetActive(false);
                traceFront.SetActive(false);
                traceFace.SetActive(false);
            }
        };
    }

}
