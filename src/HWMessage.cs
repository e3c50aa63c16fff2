/// <summary>
/// Huawei account state: SignIn is "true" once the sign-in succeeded.
/// </summary>
public class HWMessage
{
    public string SignIn;
}
