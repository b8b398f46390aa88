/*
 * Requests Unity resource info from GET_UNITY_RES without parameters; the reply's data holds a url
 * string and a ver string.
 */
using UnityEngine;

namespace AvatarProject
{
    [System.Serializable]
    public class UnityABResRequestReturnData
    {
        public string url;
        public string ver;
    }

    [System.Serializable]
    public class UnityABResRequestData : S2CBaseData
    {
        public UnityABResRequestReturnData data;
    }

    public class UnityABResRequest : Client2ServerRequest<UnityABResRequestData>
    {
        protected override string url => HttpURL.GET_UNITY_RES;
    }
}
