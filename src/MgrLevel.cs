using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene loads. The load type only says how the load looks; with no art here, both just load.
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
