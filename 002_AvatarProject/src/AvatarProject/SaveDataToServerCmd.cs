/*
 * Handles an upload event according to its type. Face uploads either push the bone file to object
 * storage under a hashed name and send the resulting URL, or send a supplied URL directly. Dress
 * and background uploads send their requests at once. Every request goes through one result
 * handler. On success it copies the returned material and face into the user info, asks the native
 * side to refresh, and reports true to the event's callback; on failure it reports false.
 */
using System;
using AvatarProject;
using LitJson;

namespace AvatarProject
{
    public class SaveDataToServerCmd : ICommand
    {
        public void Execute(object body)
        {
            var data = body as PF_SaveDataToSvrEvent;
            // A body of any other type is logged and dropped, so no callback runs.
            if (data == null)
            {
                DebugHelper.LogWarning("传入的参数为空");
                return;
            }

            ExcuteByType(data);
        }

        private void ExcuteByType(PF_SaveDataToSvrEvent args)
        {
            // A type without a case does nothing, and its callback is never called.
            switch (args.type)
            {
                case EUploadDataType.OnlyFace:
                    UploadFaceData(args);
                    break;
                case EUploadDataType.FaceAndDress:
                    UploadFaceData(args);
                    break;
                case EUploadDataType.Dress:
                    UploadDressData(args);
                    break;
                case EUploadDataType.Bg:
                    UploadBgData(args);
                    break;
            }
        }

        private void UploadFaceData(PF_SaveDataToSvrEvent args)
        {
            if (string.IsNullOrEmpty(args.FaceDataUrl))
            {
                // The object name is the MD5 hash of the user id joined with the current local
                // date-time text, plus ".bd", so saves made at different times get different
                // names.
                var uid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
                uid = $"{uid}{DateTime.Now}";
                uid = MD5Code.GetMD5HashFromData(System.Text.Encoding.Default.GetBytes(uid));
                AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.normal, "PitchFaceData",
                    uid + ".bd",
                    AssetsDataPath.STBoneBytesData, (success, url) =>
                    {
                        if (success)
                        {
                            DebugHelper.Log("<color=magenta> pitch face data added to oss success </color>");
                            var request = new PitchFaceRequest();
                            // Only OnlyFace and FaceAndDress lead here, so one of the two face
                            // setters is always applied.
                            if (args.type == EUploadDataType.OnlyFace)
                            {
                                request.SetFaceData(url);
                            }
                            else if (EUploadDataType.FaceAndDress == args.type)
                            {
                                request.SetFaceAndDressData(url);                            
                            }
                            HandlerReqResult(request, args);
                        }
                        else
                        {
                            args.CallBack?.Invoke(false);
                            DebugHelper.Log("<color=red> upload pitch face scene data to server failed </color>");
                        }
                    });
            }
            else
            {
                // A supplied URL, such as the default face data URL, is sent as it stands, with the
                // dress too when the upload type asks for it.
                var request = new PitchFaceRequest();
                if (EUploadDataType.FaceAndDress == args.type)
                    request.SetFaceAndDressData(args.FaceDataUrl);
                else
                    request.SetFaceData(args.FaceDataUrl);
                HandlerReqResult(request, args);
            }
        }

        private void UploadDressData(PF_SaveDataToSvrEvent args)
        {
            var request = new PitchFaceRequest();
            request.SetDressData();
            HandlerReqResult(request, args);
        }

        private void UploadBgData(PF_SaveDataToSvrEvent args)
        {
            var request = new PitchFaceRequest();
            request.SetBgInfo(args.bgStr);
            HandlerReqResult(request, args);
        }

        private void HandlerReqResult(PitchFaceRequest request, PF_SaveDataToSvrEvent args)
        {
            // Both handlers are attached before the request is sent. On success, the server's
            // material and face replace the cached values before the native refresh and the
            // callback.
            request.OnSuccess += data =>
            {
                MonoSingleton<AvatarManager>.instance.UserInfo.material = data.data.material;
                MonoSingleton<AvatarManager>.instance.UserInfo.face = data.data.face;
                CallNative.Instance.RefreshUserInfo();
                DebugHelper.Log("<color=magenta>upload PF_SaveDataToSvrEvent data to database succsee </color>");
                args.CallBack?.Invoke(true);
            };
            request.OnFailed += data =>
            {
                args.CallBack?.Invoke(false);
            };
            request.Request();
        }
    }
}
