/*
 * Keeps the chat channel data in a list and lets a SliderPanel draw it. The panel calls back
 * repaintAsk with a row index and row object, and this class fills the row from the list entry.
 * AddChannel and RemoveChannel keep the data and the panel's item count in step. Redraws happen
 * only while the list page is shown, through UpdateInOutPeopleCount or SetVisibile. A flipped
 * sprite on the direction button shows whether the list is open.
 */
namespace Utility
{
    using System.Collections.Generic;
    using UnityEngine;

    // 聊天室的頻道列表: 每列一個頻道 (子物件 "Name" 名稱, "Num" 人數, "Hot" 推薦標記), 目前所在頻道的名稱, 以及展開 / 收起列表的按鈕
    public class ChannelListMgr : MonoBehaviour, ScrolledPanelDataCenter
    {
        public UISprite m_DirBtn;
        public SliderPanel m_List;
        public GameObject m_ChannelListPage;
        public UILabel m_StayChannelName;

        public struct ChannelInfo
        {
            public string m_Name;
            public int m_PeopleCount;
            public bool m_Recommend;
        }

        public List<ChannelInfo> m_ChannelListData = new List<ChannelInfo>();

        private void Start()
        {
            // The panel must have this data source before any item calls. The add, remove and
            // update sequence runs with no channels yet, and then the page is hidden.
            m_List.m_DataCenter = this;
            m_List.AddItem(true);
            m_List.RemoveItem();
            m_List.UpdateItem();

            NGUITools.SetActive(m_ChannelListPage, false);
        }

        // 列表的列物件建好了: 已收到的頻道畫上去
        public void OnNameListInitialized()
        {
            UpdateInOutPeopleCount();
        }

        public void repaintAsk(int Index, GameObject Sender)
        {
            // The panel may ask for rows beyond the data it holds; those rows are left as they
            // are.
            if (Index < 0 || Index >= m_ChannelListData.Count)
            {
                return;
            }
            ChannelInfo Info = m_ChannelListData[Index];
            Transform O = Sender.transform;
            // Each part of a row is optional, so rows from prefabs that lack a label or the Hot
            // marker still work.
            Transform NameTrans = O.FindChild("Name");
            if (NameTrans != null && NameTrans.GetComponent<UILabel>() != null)
            {
                NameTrans.GetComponent<UILabel>().text = Info.m_Name;
            }
            Transform NumTrans = O.FindChild("Num");
            if (NumTrans != null && NumTrans.GetComponent<UILabel>() != null)
            {
                NumTrans.GetComponent<UILabel>().text = Info.m_PeopleCount.ToString();
            }
            Transform HotTrans = O.FindChild("Hot");
            if (HotTrans != null)
            {
                // The Hot child is shown or hidden to match the recommend flag.
                NGUITools.SetActive(HotTrans.gameObject, Info.m_Recommend);
            }
        }

        // 新增頻道; 已有的頻道更新人數與推薦
        public void AddChannel(string ChannelName, int PeopleCount, bool bRecommend)
        {
            int Index = GetChannelIndexByName(ChannelName);
            // All three fields are assigned, so the struct is fully set before use.
            ChannelInfo Info;
            Info.m_Name = ChannelName;
            Info.m_PeopleCount = PeopleCount;
            Info.m_Recommend = bRecommend;
            // The panel gets one more item only for a new name. An existing name changes only the
            // data and does not trigger a redraw here.
            if (Index == -1)
            {
                m_ChannelListData.Add(Info);
                m_List.AddItem(true);
            }
            else
            {
                // ChannelInfo is a struct and the list indexer returns a copy, so the whole value
                // is written back at the index.
                m_ChannelListData[Index] = Info;
            }
        }

        public void RemoveChannel(string ChannelName)
        {
            int Index = GetChannelIndexByName(ChannelName);
            if (Index != -1)
            {
                // The data entry and one panel item are removed together, keeping the counts
                // equal, and then the page is redrawn if it is open.
                m_ChannelListData.RemoveAt(Index);
                m_List.RemoveItem();
                UpdateInOutPeopleCount();
            }
        }

        // 頻道人數有變: 列表開著時重畫
        public void UpdateInOutPeopleCount()
        {
            // While the page is hidden nothing is redrawn; SetVisibile(true) redraws when it
            // opens.
            if (m_ChannelListPage != null && m_ChannelListPage.activeSelf)
            {
                m_List.UpdateItem();
            }
        }

        public void SetStayChannelName(string ChannelName)
        {
            if (m_StayChannelName != null)
            {
                m_StayChannelName.text = ChannelName;
            }
        }

        public void SetVisibile(bool bShow)
        {
            NGUITools.SetActive(m_ChannelListPage, bShow);
            if (bShow)
            {
                m_List.UpdateItem();
            }
            if (m_DirBtn != null)
            {
                // Flipped vertically while the list is open, normal while it is closed.
                m_DirBtn.flip = bShow ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Nothing;
            }
        }

        private int GetChannelIndexByName(string ChannelName)
        {
            for (int i = 0; i < m_ChannelListData.Count; ++i)
            {
                // Exact, case-sensitive match; the first match wins.
                if (m_ChannelListData[i].m_Name.Equals(ChannelName))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
