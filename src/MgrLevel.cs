using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene loads, after an optional delay. The load type says how the change looks, not what loads.
/// </summary>
public class MgrLevel : MonoBehaviour
{
    public void Load(string name, float delay = 0f, LoadType type = LoadType.LoadingCacheStreamFadeAsync)
    {
        StartCoroutine(IE_Load(name, delay));
    }

    IEnumerator IE_Load(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(name);
        // The new scene is ready on the next frame; its locks then show the purchase state.
        yield return null;
        App.MgrScene.Lock();
    }
}
