/*
 * Builds the adult gate and the purchase view in code as bare GameObject trees. Each method makes
 * a root, adds the view component, fills its fields with named children from AddChild, and calls
 * Init only after that, so Init sees every field set. Neither root is parented or positioned here.
 */
using UnityEngine;

/// <summary>
/// Builds the views the game opens itself, the adult gate and the purchase screen: the child
/// objects and components their fields use, tappable ones with a collider.
/// </summary>
public class MgrPrefab : MonoBehaviour
{
    public NumLockView CreateNumLockView(System.Action passedHandle)
    {
        var view = new GameObject("NumLockView");
        view.AddComponent<Animator>();
        var numLock = view.AddComponent<NumLockView>();
        // Only Close and the answer slots are tappable; the sums, the question position and the
        // four language faces have no collider.
        numLock._Close = AddChild(view, "Close", true);
        numLock._AddNum1 = AddChild(view, "AddNum1", false).AddComponent<UILabel>();
        numLock._AddNum2 = AddChild(view, "AddNum2", false).AddComponent<UILabel>();
        numLock._QuePos = AddChild(view, "QuePos", false).transform;
        numLock._HiEn = AddChild(view, "HiEn", false);
        numLock._HiCn = AddChild(view, "HiCn", false);
        numLock._HiJa = AddChild(view, "HiJa", false);
        numLock._HiKo = AddChild(view, "HiKo", false);
        // _Anses and _AnsNums pair by index: slot i is the tappable object Ans i, and its label
        // sits on that same object.
        numLock._Anses = new GameObject[3];
        numLock._AnsNums = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            numLock._Anses[i] = AddChild(view, "Ans" + i, true);
            numLock._AnsNums[i] = numLock._Anses[i].AddComponent<UILabel>();
        }
        numLock.Init(passedHandle);
        return numLock;
    }

    /// <summary>
    /// The restore button holds both the restore and the "later" faces; the export type shows one.
    /// </summary>
    public UnlockView CreateUnlockView(UnlockView.CloseMode closeMode, System.Action cancelHandle)
    {
        var view = new GameObject("UnlockView");
        var unlock = view.AddComponent<UnlockView>();
        unlock._Close = AddChild(view, "Close", true);
        unlock._Get = AddChild(view, "Get", true);
        unlock._Restore = AddChild(view, "Restore", true);
        unlock._Waite = AddChild(view, "Waite", false);
        // The wait face starts hidden, and it has no collider, so it cannot be tapped.
        unlock._Waite.SetActive(false);
        unlock._Chinese = AddChild(view, "Chinese", false);
        unlock._English = AddChild(view, "English", false);
        unlock._Japanese = AddChild(view, "Japanese", false);
        unlock._Korean = AddChild(view, "Korean", false);
        // Both faces are children of Restore, so they sit under its collider; each array holds
        // exactly one face, and the export type decides which one shows.
        unlock._Restores = new GameObject[] { AddChild(unlock._Restore, "RestoreFace", false) };
        unlock._Laters = new GameObject[] { AddChild(unlock._Restore, "LaterFace", false) };
        unlock.Init(closeMode, cancelHandle);
        return unlock;
    }

    /// <summary>
    /// Passing false to SetParent keeps the new child's local transform at identity, so it sits at
    /// its parent's origin.
    /// </summary>
    private GameObject AddChild(GameObject parent, string name, bool tappable)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        if (tappable)
        {
            child.AddComponent<BoxCollider2D>();
        }
        return child;
    }
}
