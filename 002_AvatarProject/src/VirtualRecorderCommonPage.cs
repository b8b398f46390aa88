/*
 * Wraps the recorder screen that several pages share. It holds a virtual content list that each
 * page fills through SetRenderList, a scrolling music title and the PageDisplay controller whose
 * index pages test with IsSelectPage. A pull-up release on the list calls whatever OnPullUpAction
 * is set at that moment, and pages can replace or clear it. The music title moves only if Update
 * is called every frame.
 */
using System;
using AvatarProject;
using FairyGUI;
using UnityEngine;

public class VirtualRecorderCommonPage
{
    private GComponent m_curComponent;
    public GComponent curComponent { get { return m_curComponent; } }
    private GTextField m_musicTitle;
    private GObject m_musicIcon;
    private GList m_contentList;
    public GList contentList { get { return m_contentList; } }
    private Controller pageCtrl;
    private Action m_onPullUpAction;
    public Action OnPullUpAction { 
        get { return m_onPullUpAction; } 
        set { m_onPullUpAction = value; } }
    private float m_musicTitleMoveSpeed = 100;
    
    
    public VirtualRecorderCommonPage(GComponent com)
    {
        m_curComponent = com;
        m_contentList = m_curComponent.GetChild("ContentList").asList;
        // Virtual lists recycle item objects, so every item renderer must set all of its fields on
        // each call.
        m_contentList.SetVirtual();
        m_musicTitle = m_curComponent.GetChild("MusicTitle").asCom.GetChild("title").asTextField;
        m_musicIcon = m_curComponent.GetChild("MusicTitle").asCom.GetChild("n3");
        pageCtrl = m_curComponent.GetController("PageDisplay");
        
        
        m_contentList.scrollPane.onPullUpRelease.Add(OnPullUp);
        m_musicIcon.visible = false;
    }

    private void OnPullUp(EventContext context)
    {
        DebugHelper.Log("OnPullUp");
        m_onPullUpAction?.Invoke();
    }

    public void SetRenderList(ListItemRenderer itemRender, ListItemProvider itemProvider, EventCallback1 onClick,int itemNum)
    {
        // The count is zeroed before the delegates are swapped and set again afterwards, so items
        // are built again through the new provider and renderer.
        m_contentList.numItems = 0;
        m_contentList.itemRenderer = itemRender;
        m_contentList.itemProvider = itemProvider;
        // Set replaces the click handler instead of adding one, so only the last page that was set
        // up receives clicks.
        m_contentList.onClickItem.Set(onClick);
        SetRenderListNum(itemNum);
    }

    public void SetRenderListNum(int itemNum)
    {
        m_contentList.numItems  = itemNum;
    }

    public void SetMusicTitle(string txt)
    {
        // Centred by default, on the new text's width; a title wider than the component starts at
        // the right edge and then scrolls.
        m_musicTitle.text = txt;
        m_musicTitle.x = m_curComponent.width / 2 - m_musicTitle.width / 2;
        m_musicIcon.visible = !string.IsNullOrEmpty(txt);
        if (m_musicTitle.width>m_curComponent.width)
        {
            m_musicTitle.x = m_curComponent.width;
        }
        
    }
    /// <summary>
    /// 设置当前页面主要是顶部音乐条是否显示
    /// </summary>
    public void SetPageCtrl(int index)
    {
        // With no controller this does nothing, and the index is written only when it changes.
        if (pageCtrl != null&& pageCtrl.selectedIndex!=index)
        {
            pageCtrl.selectedIndex = index;
        }
    }

    public int GetPageCtrlIndex()
    {
        if (pageCtrl!=null)
        {
            return pageCtrl.selectedIndex;
        }
        // -1 means the component has no PageDisplay controller.
        return -1;
    }
    public bool IsSelectPage(int index)
    {
        return pageCtrl.selectedIndex == index;
    }
    public virtual void Update()
    {
        moveMusicTitle();
    }
    
    private void moveMusicTitle()
    {
        // A title that fits stays where SetMusicTitle placed it.
        if (m_musicTitle.width<=m_curComponent.width)
        {
            return;
        }
        m_musicTitle.x -= Time.deltaTime * m_musicTitleMoveSpeed;
        // Restarts from the right edge once the title is fully off the left. A 600-wide title in a
        // 400-wide component travels 1000 px, about 10 s at 100 px/s.
        if ((m_musicTitle.x+m_musicTitle.width)<0)
        {
            m_musicTitle.x = m_curComponent.width;
        }
    }

    public virtual void Clear()
    {
        // Empties the list but keeps the current renderer and click handler.
        m_contentList.numItems = 0;
    }

    /// <summary>
    /// 获得页码对应数量
    /// </summary>
    public int GetPageCount()
    {
        return pageCtrl.pageCount;
    }
}
