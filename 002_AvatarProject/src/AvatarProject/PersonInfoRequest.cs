/*
 * Requests for user profiles. PersonInfoRequest and PersonInfosRequest send a uid and parse the
 * reply's data as PersonInfoS2CData, which is the shared profile plus a tag. FocusRequest sends
 * its uid as fUid to FOLLOW.
 */
using UnityEngine;

namespace AvatarProject
{
    [System.Serializable]
    public class PersonInfoS2CData : S2CCommonData
    {
        public string tag;
    }
    [System.Serializable]
    public class PersonInfoS2CDataNew : S2CBaseData
    {
        public PersonInfoS2CData data;
    }

    public class PersonInfoRequest : Client2ServerRequest<PersonInfoS2CDataNew>
    {
        protected override string url => HttpURL.PERSONINFO;

        public string uid { set => formDic["uid"] = value; }
    }

    public class FocusRequest : Client2ServerRequest<S2CBaseData>
    {
        protected override string url => HttpURL.FOLLOW;

        /// <summary>
        /// This array is not put into formDic, so it is never sent with the request.
        /// </summary>
        public PersonInfoS2CData[] data;

        public string uid { set => formDic["fUid"] = value.ToString(); }
    }

    public class PersonInfosRequest : Client2ServerRequest<PersonInfoS2CDataNew>
    {
        protected override string url => HttpURL.PERSONINFOS;
        public string uid { set => formDic["uid"] = value; }
    }
}
