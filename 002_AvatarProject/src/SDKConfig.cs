/// <summary>
/// Addresses and ids of the outside services: the object store's upload-credential address
/// (test or production, SetOssConfigUrl), the ShanMeng sticker search API and the Agora voice app.
/// Keys and secrets are not shipped: they are empty here.
/// </summary>
public static class SDKConfig
{
    public const string OSS_CONFIG_PRD_URL = "https://app.avatarhub.example/oss/sts";
    public const string OSS_CONFIG_TEST_URL = "https://app-test.avatarhub.example/oss/sts";

    /// <summary>Where OssManager gets the upload credentials (OSSConfig).</summary>
    public static string OssConfigUrl = OSS_CONFIG_TEST_URL;

    /// <summary>The object store the uploads go to; an object's URL is OssBucketUrl + its key.</summary>
    public static string OssBucketUrl = "https://oss.avatarhub.example/oss/";

    public static string SMUrl = "https://api.shanmeng.example/v1/";
    public static string SMOpenID = "";
    public static string SMSecret = "";

    public static string AgoraVoiceAPPID = "";

    public static void SetOssConfigUrl(bool isTest)
    {
        OssConfigUrl = isTest ? OSS_CONFIG_TEST_URL : OSS_CONFIG_PRD_URL;
    }
}
