using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Public
{
    /// <summary>
    /// Maps a key to a list of label and text-number pairs; ChangeUITextData rewrites every
    /// registered label from its text number.
    /// </summary>
    public class ChangeUIText
    {
        /// <summary>
        /// 全部的 UI Text
        /// </summary>
        Dictionary<string, UIAllTextData> m_AllTextData = new Dictionary<string, UIAllTextData>();

        /// <summary>
        /// 新增 或 更新 資料
        /// </summary>
        public void Add(string KeyName, UILabel Label, int TextNo)
        {
            Add(KeyName, new UITextData { m_Label = Label, m_TextNo = TextNo });
        }

        /// <summary>
        /// 新增 或 更新 資料
        /// </summary>
        /// <param name="KeyName">新增或更新的鍵值</param>
        /// <param name="Data">資料</param>
        public void Add(string KeyName, UITextData Data)
        {
            // For a key that exists, a label already listed under it only gets its text number
            // changed, and any other label is appended, so Add never lists one label twice under a
            // key.
            if (m_AllTextData.ContainsKey(KeyName) == true)
            {
                // 如果 Data 已經存在, 只要更新Text 的值
                if (Replace(KeyName, Data.m_Label, Data.m_TextNo) == false)
                {
                    // 如果存在, 就把 Data 丟入
                    KeyValuePair<string, UIAllTextData> KeyValue = m_AllTextData.SingleOrDefault(p => p.Key.Equals(KeyName));
                    KeyValue.Value.AllData.Add(Data);
                }
            }
            else
            {
                // 不存在, 就新增
                UIAllTextData Deta = new UIAllTextData();
                // The struct's list field starts as null, so it must be created before the first
                // pair is stored.
                Deta.AllData = new List<UITextData>();

                Deta.AllData.Add(Data);
                m_AllTextData.Add(KeyName, Deta);
            }
        }

        /// <summary>
        /// 替換既有的資料
        /// </summary>
        /// <param name="KeyName">需要更新的鍵值</param>
        /// <param name="Label">需要更新的物件</param>
        /// <param name="NewTextNo">更新到的 TextNo</param>
        /// <returns>TRUE : 找到物件並更新資料成功, FALSE : 找不到更新失敗</returns>
        public bool Replace(string KeyName, UILabel Label, int NewTextNo)
        {
            if (m_AllTextData.ContainsKey(KeyName) == true)
            {
                KeyValuePair<string, UIAllTextData> KeyValue = m_AllTextData.SingleOrDefault(p => p.Key.Equals(KeyName));

                // 在這個 物件中, 尋找符合的 UIObject
                int Num = KeyValue.Value.AllData.FindIndex(a => a.m_Label.Equals(Label));

                // FindIndex gives -1 when no entry under this key holds the label.
                if (Num > -1)
                {
                    // UITextData is a struct, so the element is copied out, changed and written
                    // back; changing only the copy would leave the list as it was.
                    UITextData UpDateData = KeyValue.Value.AllData[Num];
                    UpDateData.m_TextNo = NewTextNo;

                    KeyValue.Value.AllData[Num] = UpDateData;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 清除管理的物件
        /// </summary>
        public void Clear()
        {
            m_AllTextData.Clear();
        }

        /// <summary>
        /// 移除鍵值與相關聯的物件
        /// </summary>
        public bool RemoveByKeyName(string KeyName)
        {
            // Null or empty keys are rejected here, since Dictionary.Remove throws on a null key.
            if (string.IsNullOrEmpty(KeyName) == true)
                return false;

            return m_AllTextData.Remove(KeyName);
        }

        /// <summary>
        /// 刷新多語系用的 Text 內容
        /// </summary>
        public void ChangeUITextData()
        {
            foreach (KeyValuePair<string, UIAllTextData> KeyValue in m_AllTextData)
            {
                List<UITextData> ObjectList = KeyValue.Value.AllData;

                for (int i = 0; i < ObjectList.Count; i++)
                {
                    // Messages may hold the two characters backslash and n, which become a real
                    // line break.
                    ObjectList[i].m_Label.text = Utility.RentetiaUtility.GetSystemMsg(ObjectList[i].m_TextNo).Replace("\\n", "\n");
                }
            }
        }

        /// <summary>
        /// 單個 Value 物件
        /// </summary>
        private struct UIAllTextData
        {
            public List<UITextData> AllData;
        }

        /// <summary>
        /// UI元件 與 TextNo 關聯資料。
        /// </summary>
        public struct UITextData
        {
            public int m_TextNo;
            public UILabel m_Label;
        }
    }
}
