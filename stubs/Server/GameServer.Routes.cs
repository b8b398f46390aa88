// Stand-in for the game's server: the endpoints the code calls, with the fields the code reads.
using System.Collections.Generic;

namespace ServerStandIn
{
    public partial class GameServer
    {
        void RegisterRoutes()
        {
            // resource version: the CDN root (DownloadManager appends NewAssetBundle/Android/) and its version
            Route("/sys/unity/res", r => Ok(new Dictionary<string, object> { ["url"] = Url + "/files/", ["ver"] = (string)Catalog["resVersion"] }));
        }
    }
}
