/*
 * Binds one moment's data to a reusable list item component and handles its clicks. The
 * constructor looks up the child widgets once; Init then fills them for a given index and moment,
 * builds the media item, and rebinds handlers with Set so a recycled item keeps one handler each.
 * A head click raises MomentClickItemEvent, and a like click toggles the like on the server and
 * updates the label. A background click stops video, records the index on the owning
 * PersonalMomentList and opens MomentDetail.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using LitJson;
using AvatarProject;
using System;

public class PersonalMomenteItemList
{
	public GComponent itemCom;
	public int ItemIndex;
	public MomentData item_data;

	public GObject item_Btn;
	public GLoader icon_RI;
	public GTextField name_TF;
	public GTextField age_TF;
	public GTextField star_TF;
	public GTextField summary_TF;

	public GTextField text_TF;
	public GTextField gps_TF;

	public GObject zan_Btn;
	public GTextField zan_TF;
	public GTextField pinglun_TF;

	public GGroup item_Group;

	/// <summary>
	/// Owning list, read and written by the background click, so it must be passed for that click
	/// to work.
	/// </summary>
	private PersonalMomentList mMomentList;

	private MomentItem items;

	/// <summary>
	/// URL last passed to PlayVideo.
	/// </summary>
	private string currentItemPlayURL = "";

	public PersonalMomenteItemList(GComponent _gCom,PersonalMomentList list = null)
	{
		mMomentList = list;
		itemCom		  		= _gCom;
		item_Btn   			= itemCom.GetChild ("item_Btn");
		icon_RI     		= itemCom.GetChild ("icon_RI").asLoader;
		name_TF        		= itemCom.GetChild ("name_TF").asTextField;
		age_TF        		= itemCom.GetChild ("age_TF").asTextField;
		star_TF        		= itemCom.GetChild ("star_TF").asTextField;
		summary_TF     		= itemCom.GetChild ("summary_TF").asTextField; 
		text_TF        		= itemCom.GetChild ("text_TF").asTextField;
		gps_TF        		= itemCom.GetChild ("gps_TF").asTextField;
		zan_Btn       	    = itemCom.GetChild ("zan_Btn");
		// The like count label sits inside the like button component.
		zan_TF       		= ((GComponent)itemCom.GetChild ("zan_Btn").asButton).GetChild("zan_TF").asTextField;
		pinglun_TF       	= itemCom.GetChild ("pinglun_TF").asTextField; 
		item_Group          = itemCom.GetChild("item_Group").asGroup;

 
	}



	/// <summary>
	/// PlayVideo relies on the media item created here, so Init must run first.
	/// </summary>
	public  void Init(int _itemIndex, MomentData _item_data)
	{ 
		MomentItemData mcdata = new MomentItemData();
		mcdata.video = _item_data.video;
		mcdata.images = _item_data.images;
		mcdata.videoCover = _item_data.videoCover;
		items = new MomentItem(this.itemCom.asLoader,mcdata);

		ItemIndex        	= _itemIndex;
		item_data 			= _item_data;

		icon_RI.onClick.Set (this.onClick_Head_Btn);
		zan_Btn.onClick.Set (this.onClick_Zan_Btn);
		item_Btn.onClick.Set (this.onClick_BG_Btn);

		// Cleared first so a recycled item does not show the previous avatar while the new one
		// loads.
		icon_RI.texture = null;
		AvatarManager.Manager<WebTexManager>().GetNTexture(item_data.user.icon, (nTex) => {
			icon_RI.texture = nTex; 
		});
		name_TF.text = item_data.user.name;
		// Age is the current year minus the first four characters of birth; no unit text is
		// appended here.
		age_TF.text = (item_data.user.gender == 1 ? "♂ " : "♀ ")  + (DateTime.Now.Year - int.Parse(item_data.user.birth.ToString().Substring(0, 4)));
		star_TF.text  = item_data.user.sign;

		summary_TF.text = item_data.user.desc;
		gps_TF.text   = item_data.location;
		// Zero shows the placeholder label; counts are not capped here.
		zan_TF.text  = item_data.likeCount == 0 ? "赞" : item_data.likeCount.ToString();
		((GComponent)zan_Btn.asButton).GetChild("zan_t").visible = item_data.liked;
		pinglun_TF.text   = item_data.commentCount == 0 ? "评论" : item_data.commentCount.ToString();
		text_TF.text   = item_data.text;
		

		item_Group.EnsureBoundsCorrect();
	}

	public void Clear()
	{
		if (items!=null)
		{
			items.Clear();
		}
	}

	public void PlayVideo(string url)
	{
		currentItemPlayURL = url;
		// Forwards to the media item built in Init.
		items.PlayVideoIfHave(url);
	}

	private void onClick_Head_Btn()
	{
		// Carries the item index and the author's uid to whatever handles the event.
		MomentClickItemEvent ev = new MomentClickItemEvent(ItemIndex, item_data.user.uid.ToString());
		EventManager.instance.Raise(ev);
	}

	private void onClick_Zan_Btn()
	{
		Dictionary<string, string> param = new Dictionary<string,string>();
		param["token"] = AvatarManager.instance.UserInfo.token;
		param["momentId"] = item_data.id.ToString();
		// Same toggle as in MomentDetailContent: 2 removes the like and 1 adds it, and local state
		// flips only on code 200.
		param["operate"] = item_data.liked ? "2" : "1";
		HttpClient.instance.ReqPostHttp("/moment/like", param,(_json) => {
			JsonData json = JsonMapper.ToObject(_json);
			if (json["code"].ToString() == "200")
			{
				if (item_data.liked)
					item_data.likeCount--;
				else
					item_data.likeCount++;
				item_data.liked = !item_data.liked;
				zan_TF.text = item_data.likeCount == 0 ? "赞" : item_data.likeCount.ToString();
				((GComponent)zan_Btn.asButton).GetChild("zan_t").visible = item_data.liked;
			}
		});
	}

	private void onClick_BG_Btn()
	{    
		OnShowMomentDeail();
	}

	private void OnShowMomentDeail()
	{
		VideoPlayerManager vpmrg = AvatarManager.Manager<VideoPlayerManager>();
		// Video is stopped before leaving. The index is stored on the list, and after the switch
		// the list scrolls to this item.
		vpmrg.StopVideo();
		mMomentList.childItemIndex = ItemIndex;
		MomentDetail.DetailParam param = new MomentDetail.DetailParam();
		param.ID = item_data.id.ToString();
		AvatarManager.Manager<SceneManager>().SwitchScene(SceneData.ESceneName.MomentDetail, param);
		mMomentList.momentList.ScrollToView(ItemIndex);
	}
}
