/*
 * Lets the user pick a location for a post from nearby places in a JSON location reply. Open
 * stores the pick callback, then either uses reply data passed in or asks Location_Info for fresh
 * data. Either way onGetLocationInfo fills itemDatas and showItemList rebuilds the list. Clicking
 * a row runs onClick_Item, which keeps the one visible marker in lastSelect and the chosen entry
 * in selectItemData. The select button hands that entry to the callback and hides the popup.
 */
using System.Collections.Generic;
using FairyGUI;
using LitJson;
using UnityEngine;

namespace AvatarProject
{
    public class LocationSelect : Window
    {

        /// <summary>
        /// Region names from the reply's addressComponent, put in front of each row's address when
        /// it is shown.
        /// </summary>
        string province;
        string city;
        string district;

        private GList itemList;

        private List<LocationItemData> itemDatas = new List<LocationItemData>();

        /// <summary>
        /// Starts as an empty item, so pressing select before any row is clicked passes this empty
        /// entry to the callback.
        /// </summary>
        LocationItemData selectItemData = new LocationItemData();

        protected override void OnInit()
        {
            contentPane = UIPackage.CreateObject("MomentPublish", "LocationSelect").asCom;
            itemList = contentPane.GetChild("imglist").asList;
            contentPane.GetChild("back").onClick.Add(onCkickBack);
            contentPane.GetChild("select_Btn").onClick.Add(onCkickSelect);
        }

        GObject lastSelect;
        System.Action<LocationItemData> selectHandle;

        /// <summary>
        /// A non-null _info_jd is used directly and skips the location query.
        /// </summary>
        public void Open(System.Action<LocationItemData> _selectHandle, JsonData _info_jd)
        {
            selectHandle = _selectHandle;
            if (_info_jd != null)
            {
                onGetLocationInfo(_info_jd);
                return;
            }

            getLocationInfo();
        }

        void onCkickBack(EventContext context)
        {
            GRoot.inst.HidePopup(this);
        }

        void onCkickSelect(EventContext context)
        {
            selectHandle(selectItemData);
            GRoot.inst.HidePopup(this);
        }

        void getLocationInfo()
        {
            // The reply is parsed only when it is non-empty; an empty reply leaves the list as it
            // was.
            MonoSingleton<Location_Info>.instance.GetLocationInfo((_gps, _info) =>
            {
                DebugHelper.Log("GetLocationInfo " + _info);
                if (!string.IsNullOrEmpty(_info))
                {

                    var info_jd = JsonMapper.ToObject(_info);
                    onGetLocationInfo(info_jd);
                }
            });
        }

        void onGetLocationInfo(JsonData _info_jd)
        {
            city = _info_jd["addressComponent"]["city"].ToString();
            province = _info_jd["addressComponent"]["province"].ToString();
            district = _info_jd["addressComponent"]["district"].ToString();
            JsonData pois = _info_jd["pois"];
            // The list is rebuilt from scratch, and the block below always puts a name-only entry
            // first, so row 0 stands for not showing a location.
            itemDatas.Clear();

            {
                LocationItemData locationItemData = new LocationItemData();
                locationItemData.name = "不显示位置";
                itemDatas.Add(locationItemData);
            }
            for (int i = 0; i < pois.Count; i++)
            {
                // Each POI is serialized back to JSON and mapped onto LocationItemData, so a reply
                // with 3 POIs gives 4 entries in all.
                itemDatas.Add(JsonMapper.ToObject<LocationItemData>(pois[i].ToJson()));
            }
            showItemList();
        }

        void showItemList()
        {
            DebugHelper.LogWarning($"itemDatas.Length={itemDatas.Count}");
            // Rows go back to the pool before the rebuild, so calling this again does not
            // duplicate rows.
            itemList.RemoveChildrenToPool();
            for (int i = 0; i < itemDatas.Count; i++)
            {
                var itemData = itemDatas[i];
                var item = itemList.AddItemFromPool().asButton;
                item.GetChild("text").text = itemData.name ?? "";
                // Only entries with an address get the grey second line; the name-only first entry
                // shows its name alone.
                if (!string.IsNullOrEmpty(itemData.address))
                {
                    item.GetChild("text").text += "\n[color=#888888][size=35]" + province + city + district + itemData.address + "[/size][/color]";
                }
                item.GetChild("select").visible = false;
                // Set rather than Add replaces any handler left on a pooled row; the closure
                // captures this row's marker and data.
                item.onClick.Set(() =>
                {
                    onClick_Item(item.GetChild("select"), itemData);
                });
            }
        }

        /// <summary>
        /// Hides the previous marker before showing the new one, so at most one row looks selected;
        /// the entry becomes what the select button returns.
        /// </summary>
        void onClick_Item(GObject _showObj, LocationItemData _itemData)
        {
            if (lastSelect != null)
                lastSelect.visible = false;
            _showObj.visible = true;
            selectItemData = _itemData;
            lastSelect = _showObj;
        }
    }
}
