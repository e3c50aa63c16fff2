// Stand-in for Unity's AndroidJavaClass / AndroidJavaObject (calls into Java on Android). The only
// Java object here is the Unity player's current activity, answering as a phone with no Huawei
// account and no purchase would. It answers the game the way the real activity does with
// UnitySendMessage: GameObject.Find("App").SendMessage(callback, result), here at once:
//   "HWSignIn"  -> HWSignInResult("false")  (no account, so the sign-in does not succeed)
//   "HWPay"     -> HWPayResult("fail")      (no payment made)
//   "HWRestore" -> HWPayResult("fail")      (no purchase to restore)
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject();
        }

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "HWSignIn":
                    Engine.Print("[store] huawei sign-in: no account");
                    GameObject.Find("App").SendMessage("HWSignInResult", "false");
                    break;
                case "HWPay":
                    Engine.Print("[store] huawei pay: failed, not paid");
                    GameObject.Find("App").SendMessage("HWPayResult", "fail");
                    break;
                case "HWRestore":
                    Engine.Print("[store] huawei restore: nothing to restore");
                    GameObject.Find("App").SendMessage("HWPayResult", "fail");
                    break;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
