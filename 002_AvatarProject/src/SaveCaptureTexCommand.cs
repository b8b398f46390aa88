/*
 * Both the synchronous and the asynchronous head paths meet in OnHeadAndPose, and every path that
 * has an avatar ends in Finish, so the optional destroy comes only after the shots are taken.
 */
using System.IO;
using AvatarProject;
using UnityEngine;

/// <summary>
/// Runs a SaveCaptureTexEvent: a pose shot goes to ScreenShotManager's pose textures; a head and
/// pose shot writes the head and portrait pictures to their files. Then the event's callbacks run,
/// and the avatar is destroyed when AutoDestroyAvatar is set.
/// </summary>
public class SaveCaptureTexCommand : ICommand
{
    public void Execute(object body)
    {
        SaveCaptureTexEvent e = body as SaveCaptureTexEvent;
        // A body of another type is ignored with no callback.
        if (e == null)
        {
            return;
        }
        if (e.avatar == null)
        {
            e.onHeadFailed?.Invoke();
            return;
        }
        if (e.type == ECaptureTexType.Pose)
        {
            // A pose shot that comes back null calls no callback, yet the avatar is still
            // finished.
            Texture2D pose = AvatarTexture.GetPoseTexture(e.avatar);
            if (pose != null)
            {
                pose.name = e.dataName;
                AvatarManager.Manager<ScreenShotManager>().ScreenShotTex.AddAciontTex(pose);
                e.OnPoseSuccess?.Invoke();
            }
            Finish(e);
            return;
        }
        if (e.isAsync)
        {
            // The async callback hands head first and portrait second; the lambda swaps them into
            // OnHeadAndPose's order.
            AvatarTexture.GetPortraitAndHeadAsync(e.avatar, (head, portrait) => OnHeadAndPose(e, portrait, head));
        }
        else
        {
            OnHeadAndPose(e, AvatarTexture.GetPortraitTexture(e.avatar), AvatarTexture.GetHeadTexWithoutBG(e.avatar));
        }
    }

    private static void OnHeadAndPose(SaveCaptureTexEvent e, Texture2D portrait, Texture2D head)
    {
        // Without a head picture nothing is written, not even the portrait.
        if (head == null)
        {
            e.onHeadFailed?.Invoke();
            Finish(e);
            return;
        }
        WriteTexture(head, AssetsDataPath.HeadTexLocalPath);
        if (portrait != null)
        {
            WriteTexture(portrait, AssetsDataPath.PortraitTexLocalPath);
        }
        e.OnHeadSuccess?.Invoke();
        Finish(e);
    }

    /// <summary>
    /// The missing folder is created first, since File.WriteAllBytes fails when the path's
    /// directory does not exist; an empty path writes nothing.
    /// </summary>
    private static void WriteTexture(Texture2D tex, string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllBytes(path, tex.EncodeToPNG());
    }

    private static void Finish(SaveCaptureTexEvent e)
    {
        if (e.AutoDestroyAvatar && e.avatar != null)
        {
            Object.Destroy(e.avatar.gameObject);
        }
    }
}
