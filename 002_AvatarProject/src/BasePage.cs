using UnityEngine;

/// <summary>
/// One tab of the video maker (VirtualRecorder): it draws into the shared VirtualRecorderCommonPage.
/// InitPage runs once the avatar is loaded; ShowPage and ClosePage run when the tab is picked or left.
/// </summary>
public class BasePage
{
    protected VirtualRecorderCommonPage m_commonPage;
    protected GameObject m_avatar;

    /// <summary>True between ShowPage and ClosePage.</summary>
    public bool IsShow { get; protected set; }

    public virtual void InitPage(VirtualRecorderCommonPage page, GameObject avatar = null)
    {
        m_commonPage = page;
        m_avatar = avatar;
    }

    public virtual void ShowPage()
    {
        IsShow = true;
    }

    public virtual void ClosePage()
    {
        IsShow = false;
    }

    public virtual void Update()
    {
    }

    public virtual void Clear()
    {
        IsShow = false;
        m_avatar = null;
    }
}
