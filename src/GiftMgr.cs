/*
 * Fills a scrolling gift list with generated entries and redraws its rows on request. Start wires
 * the close button and calls createData, which adds entries to m_ListData, makes this object the
 * list's data center, then renames each row in the list container to its child index and caches
 * that row's widgets in m_ItemGameObject. repaintAsk takes a data index and a row object. The
 * row's numeric name picks the cached widgets and the index picks the entry, so row names and
 * cache order must stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftMgr : MonoBehaviour, ScrolledPanelDataCenter
{
    public enum btnStatus
    {
        send,
        collect
    }

    public SliderPanel m_List;
    public GameObject btnClose;

    /// <summary>
    /// Entries shown by the list. The data index passed to repaintAsk points into this list.
    /// </summary>
    public List<GiftInfo> m_ListData = new List<GiftInfo>();
    /// <summary>
    /// Cached widgets per row, in the container's child order, found by the number in each row's
    /// name.
    /// </summary>
    private List<GiftItemsGameObject> m_ItemGameObject = new List<GiftItemsGameObject>();

    void Start()
    {
        if (null != btnClose)
        {
            UIEventListener.Get(btnClose).onClick = XMain.instance.lobby.launchBar.OnClickGiftBox;
        }

        // 创建滚动界面的数据,这个数据中的每一个元素都会显示在滚动条的列表中
        createData();
    }


    public void repaintAsk(int Index, GameObject Sender)
    {
        // Redraws are skipped while the app is being torn down or the lobby is gone, since the
        // rows belong to the lobby UI.
        if (XMain.isDestroy || XMain.instance.lobby == null)
        {
            return;
        }
        // 在滚动过程中,当需要重绘一个Item的时候调用下面函数
        if (Index >= 0 && Index < m_ListData.Count )
        {
            int i = -1;
            // createData renames each row to its child index. A row whose name is not a number is
            // left untouched.
            bool bIsInt = int.TryParse(Sender.name, out i);
            if (!bIsInt)
            {
                return;
            }

            GiftInfo Data = m_ListData[Index];

            UILabel lblName = m_ItemGameObject[i].lblName;
            if (null != lblName)
            {
                lblName.text = Data.m_Name;
            }

            UILabel lblRemainDay = m_ItemGameObject[i].lblRemainDay;
            if (null != lblRemainDay)
            {
                // For example, 3 days gives "Remain3", with no space.
                lblRemainDay.text = "Remain" + Data.m_RemainDay;
            }

            GameObject obButtonReject = m_ItemGameObject[i].obButtonReject;

            // Set Data
            // 设置 button 的文字，根据是否已经被接收
            Transform goButton = m_ItemGameObject[i].obButton;
            // Status 0 means the gift can still be sent. createData sets status 1 on every entry,
            // so those rows show "Collected" with the reject button hidden.
            Data.m_IsSend = (0 == Data.m_status);
            if (null != goButton && null != obButtonReject)
            {
                UILabel Label = m_ItemGameObject[i].lblText;
                if (Data.m_IsSend)
                {
                    obButtonReject.SetActive(true);
                    if (null != Label)
                    {
                        Label.text = "Send";
                    }
                }
                else
                {
                    obButtonReject.SetActive(false);
                    if (null != Label)
                    {
                        Label.text = "Collected";
                    }
                }
            }

            // Writes the entry back so the derived m_IsSend is kept in the list.
            m_ListData[Index] = Data;

            if (lblName != null)
            {
                lblName.color = Color.white;
            }
        }
    }
    /// <summary>
    /// Both button handlers ask the list to redraw and then move its slider back to 0.
    /// </summary>
    public void SendClick()
    {
        m_List.UpdateItem();
        m_List.m_SliderBar.value = 0;
    }

    public void CollectClick()
    {
        m_List.UpdateItem();
        m_List.m_SliderBar.value = 0;
    }

    private void createData()
    {
        int iNumber = 20;	// 创建20个对象作为演示数据

        GiftInfo gift = new GiftInfo();
        // 填充数据
        for (int i = 0; i < iNumber; i++)
        {
            // 每一个元素都拥有一些不同的属性,这要在Item中做判定
            gift.m_Name = "Player" + i;
            gift.m_Gender = "0";
            gift.m_IsSend = true;
            gift.m_status = 1;
            // Unity's integer Random.Range excludes the upper bound, so the days fall between 1
            // and 6.
            gift.m_RemainDay = Random.Range(1, 7);

            m_ListData.Add(gift);
            // One list slot is added per entry so the slider's item count matches m_ListData.
            m_List.AddItem(true);	// 把元素添加到滚动条的滑动列表中
        } // end for

        // 设置该滚动条的数据中心（数据管理员）
        m_List.m_DataCenter = this;
        // 显示该滚动条
        m_List.UpdateItem();

        Transform a = m_List.m_Container.transform;
        int iChildCount = a.childCount;
        Debug.Log("Count = " + iChildCount);

        GiftItemsGameObject giftItem = new GiftItemsGameObject();
        for (int i = 0; i < iChildCount; i++)
        {
            Transform objIndex = a.GetChild(i);
            // This name is what repaintAsk parses to find the row's cached widgets.
            objIndex.gameObject.name = i.ToString();
            // These lookups assume every row has children named Name, RemainDay, ButtonReject and
            // Button, with a Label under Button.
            giftItem.lblName = objIndex.FindChild("Name").GetComponent<UILabel>();
            giftItem.lblRemainDay = objIndex.FindChild("RemainDay").GetComponent<UILabel>();
            giftItem.obButtonReject = objIndex.FindChild("ButtonReject").gameObject;
            giftItem.obButton = objIndex.FindChild("Button");
            giftItem.lblText = giftItem.obButton.FindChild("Label").GetComponent<UILabel>();
            m_ItemGameObject.Add(giftItem);
        }

    }// end CreateData()
}// end class 
