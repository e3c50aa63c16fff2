// Stand-in for NGUI's NGUITools: AddChild only.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of prefab under parent, at local zero with no rotation and unit scale.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate<GameObject>(prefab);
        var t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
