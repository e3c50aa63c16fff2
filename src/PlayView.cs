/*
 * Three seconds after start, calls MgrUnlock.CheckUnlock with a logging callback and logs when it
 * returns false.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayView : MonoBehaviour
{
    void Start()
    {
        App.MgrTool.YieldMethod(3f,()=>
        {
            if(!App.MgrUnlock.CheckUnlock(()=>Debug.Log(" rest control !")))
            {
                Debug.Log(" lost control");
            }
        });
    }
}
