using UnityEngine;

/// <summary>
/// Values shared between scenes: the level played and what was caught there, and the Huawei state.
/// </summary>
public class MgrData : MonoBehaviour
{
    public int sceneNumber;
    public int bossNumber;
    public int fryNumber;
    public HWMessage _HWMessage = new HWMessage();

    /// <summary>
    /// Sent by the Android activity after "HWSignIn": "true" when the sign-in succeeded.
    /// </summary>
    public void HWSignInResult(string result)
    {
        _HWMessage.SignIn = result;
    }
}
