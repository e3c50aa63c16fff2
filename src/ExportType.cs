/// <summary>
/// The store a build is made for.
/// </summary>
public enum ExportType
{
    ApplePay,
    GoogleFree,
    GooglePaid,
    AmazonFree,
    AmazonPaid,
    HuaWeiFree,
    HuaWeiPaid
}
