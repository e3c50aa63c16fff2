// Stand-in for NGUI's UICamera: only the object that the current touch went to, set by the host.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject currentObject;
}
