/// <summary>
/// How a scene load looks.
/// </summary>
public enum LoadType
{
    LoadingCacheStreamFadeAsync,
    StreamFadeAsync
}
