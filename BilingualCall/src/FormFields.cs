/// <summary>
/// Holds account fields plus motherboard, disk, CPU and MAC identifiers, all as private strings
/// that the class never exposes.
/// </summary>
public sealed class FormFields
{
    private string userName;
    private string password;
    private string productName;
    private string mobile;
    private string email;
    private string motherboardSerial;
    private string diskSerial;
    private string cpuId;
    private string macAddress;
}
