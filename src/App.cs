using UnityEngine;

/// <summary>
/// Static access to the managers. They live on one GameObject "App", made on first use and kept
/// across scene loads; if it was destroyed, the next use makes it again.
/// </summary>
public static class App
{
    private static GameObject m_App;

    public static MgrAudio MgrAudio { get { return Get<MgrAudio>(); } }
    public static MgrTool MgrTool { get { return Get<MgrTool>(); } }
    public static MgrLevel MgrLevel { get { return Get<MgrLevel>(); } }
    public static MgrData MgrData { get { return Get<MgrData>(); } }
    public static MgrConfig MgrConfig { get { return Get<MgrConfig>(); } }
    public static MgrPrefab MgrPrefab { get { return Get<MgrPrefab>(); } }
    public static MgrUnlock MgrUnlock { get { return Get<MgrUnlock>(); } }
    public static MgrScene MgrScene { get { return Get<MgrScene>(); } }

    private static T Get<T>() where T : Component
    {
        if (m_App == null)
        {
            m_App = new GameObject("App");
            Object.DontDestroyOnLoad(m_App);
        }
        var mgr = m_App.GetComponent<T>();
        if (mgr == null)
        {
            mgr = m_App.AddComponent<T>();
        }
        return mgr;
    }
}
