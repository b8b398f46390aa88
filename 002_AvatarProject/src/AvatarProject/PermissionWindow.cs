/*
 * Shows a popup telling the user to turn on a camera, location or microphone permission. OnInit
 * adds the package before creating its component. Open picks the label for the given kind and
 * fills the text. The OK button calls PermissionsUtil.OnStartSystem and hides the popup.
 */
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    public class PermissionWindow : Window
    {
        GTextField textField;

        public enum Permission
        {
            Camera,
            Location,
            Microphone,
        }

        private Permission permission;

        protected override void OnInit()
        {
            UIPackage.AddPackage("PermissionWindow");
            contentPane = UIPackage.CreateObject("PermissionWindow", "PermissionWindow").asCom;
            textField = contentPane.GetChild("text").asTextField;
            contentPane.GetChild("ok_btn").onClick.Set(onClickOKBtn);
        }

        /// <summary>
        /// A value outside the three cases leaves the label empty, so only the fixed text around it
        /// is shown.
        /// </summary>
        public void Open(Permission _permission)
        {
            this.permission = _permission;
            string name = "";
            switch (this.permission)
            {
                case Permission.Camera:
                    name = "相机";
                    break;
                case Permission.Location:
                    name = "定位";
                    break;
                case Permission.Microphone:
                    name = "麦克风";
                    break;
            }
            textField.text = "需要开启您的" + name + "权限";
        }

        private void onClickOKBtn()
        {
            PermissionsUtil.OnStartSystem();
            GRoot.inst.HidePopup(this);
        }
    }
}
