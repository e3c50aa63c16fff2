/*
 * Scrolls a background left at speed units per second and wraps it from -distance to +distance;
 * with the defaults, one 67.4-unit pass takes about 225 s.
 */
using UnityEngine;

public class TitleBackground : MonoBehaviour
{
    public float speed = 0.3f;
    public float distance = 33.7f;

    void FixedUpdate()
    {
        if (transform.localPosition.x <= -distance)
        {
            // 移到右边
            transform.localPosition = new Vector3(distance, transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            // 向左走
            transform.localPosition -= new Vector3(Time.fixedDeltaTime * speed, 0f, 0f);
        }
    }
}
