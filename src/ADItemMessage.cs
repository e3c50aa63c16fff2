/// <summary>
/// One promoted app in an AdMessage: its ID and the height of its picture for Chinese and for
/// every other language.
/// </summary>
public class ADItemMessage
{
    public int AppID;
    public int BigAdTexHeightCn;
    public int BigAdTexHeightEn;
}
