/// <summary>
/// 常量管理类。包含 DLL引用名，license文件名
/// </summary>
public class STConstance
{
    // library
    public const string DLL = "st_mobile";
    /// <summary>
    /// Android library name, kept apart from the DLL name used by the imports.
    /// </summary>
    public const string DLL_ANDROID = "st_mobile_unity";

    // license
    public const string LIC_PATH = "license_online.lic";
    /// <summary>
    /// Two license file names, one for online and one for local licensing.
    /// </summary>
    public const string LIC_PATH_A = "SENSEME.lic";
}
