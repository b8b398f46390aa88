/*
 * Builds a local bundle path from the project root, the type folder or nothing, a slash and the
 * bundle name: "R/" + "App" + "a.ab" gives "R/App/a.ab".
 */
using UnityEngine;
using AvatarProject;

namespace AvatarProject
{
	public class AssetBundlePathUtils
	{
		public static string GetLocalAbPath(string abName, string abType = "App", bool needAbTypeStr = true)
		{
			return string.Format("{0}{1}/{2}", AvatarManager.Manager<DownloadManager>().ProjectRootABUrl, 
				needAbTypeStr ? abType.ToString() : "", abName);
		}
	}
}
