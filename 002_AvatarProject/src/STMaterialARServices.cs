using System.IO;

using UnityEngine;
using UnityEngine.Networking;

using UnityEngine.UI;
using System.Security.Cryptography;

/// <summary>
/// Empty placeholder type passed by ref to the download methods.
/// </summary>
public class STARMaterial
{
}
/**
 * 贴纸服务类
 */
public class STMaterialARServices : MonoBehaviour
{
    protected static STMaterialARServices s_Instance = null;
    /// <summary>
    /// Lookup order: the cached instance first, then a search of the loaded scene, and only then a
    /// new GameObject. Repeated access returns one component.
    /// </summary>
    public static STMaterialARServices Instance
    {
        get
        {
            if (s_Instance != null)
            {
                return s_Instance;
            }

            s_Instance = GameObject.FindObjectOfType<STMaterialARServices>();

            if (s_Instance != null)
            {
                return s_Instance;
            }

            return STMaterialARServices.Create();
        }
    }

    /*************************
     * @functions:
     * @parameters: [key agora AppID; key agora AppKey]
     * @returns:
     */
    public void AuthorizeWithAppID(string strAppID, string strAppKey)
    {

    }

    /*************************
     * @functions: 获取贴纸组
     * @parameters:
     * @returns:
     */
    public void FetchAllGroups()
    {

    }

    /*************************
     * @functions: 获取贴纸组内的贴纸
     * @parameters: [userIDUnique: 用户自唯一ID; groupIDUnique: 贴纸组唯一ID]
     * @returns:
     */
    public void FetchMaterialGroupWith(string usrID, string groupID)
    {

    }

    /*************************
     * @functions: 获取指定贴纸的链接下载地址
     * @parameters: [userIDUnique: 用户自唯一ID; matIDUnique: 贴纸唯一ID]
     * @returns:
     */
    public void FetchMaterialWith(string usrID, string matID)
    {

    }

    /*************************
     * @functions: 下载贴纸
     * @parameters: [material: 指定贴纸]
     * @returns:
     */
    public void DownloadMaterial(ref STARMaterial material)
    {

    }

    /*************************
     * @functions: cancel 下载贴纸
     * @parameters: [material: 指定贴纸]
     * @returns:
     */
    public void CancelDownloadMaterial(ref STARMaterial material)
    {

    }

    /***********************
     *@functions: 切换测试服务器和生产服务器
     *@parameters: [1：Test Server; others: Production Server]
     *@returns:
     */
    public static void SwitchToServerType(STServerType type)
    {
    }

    /*************************
     * @functions: 生成STMaterialARService对象
     * @parameters:
     * @returns:
     */
    public static STMaterialARServices Create()
    {
        // Not marked DontDestroyOnLoad, so unloading the scene destroys it, and the next access
        // creates another.
        GameObject hResGo = new GameObject("STMaterialARServices");
        s_Instance = hResGo.AddComponent<STMaterialARServices>();
        return s_Instance;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
