/*
 * Sends a nickname to the NICKNAMECHECK endpoint under the form key "name".
 */
using UnityEngine;

namespace AvatarProject
{
    public class NicknameCheckRequest : Client2ServerRequest<S2CBaseData>
    {
        protected override string url => HttpURL.NICKNAMECHECK;

        public string nickname { set => formDic["name"] = value.ToString(); }
    }
}
