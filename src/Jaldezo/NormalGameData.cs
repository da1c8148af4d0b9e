using System.Collections.Generic;
using UnityEngine;

namespace Jaldezo
{
    /// <summary>
    /// Plain data for a normal game: grid icons, winning lines, bonus and explode state. Lists
    /// start empty, never null. The bool arrays have fixed lengths of 19 and 8, so indexes must
    /// stay below those. The m_Has flags aren't derived from the lists and must be set separately.
    /// </summary>
    public class NormalGameData
    {
        /// <summary>
        /// 格子的圖標
        /// </summary>
        public List<int> m_GridIcon = new List<int>();
        /// <summary>
        /// 圖標比例
        /// </summary>
        public List<int> m_Ratio = new List<int>();
        /// <summary>
        /// 中獎線的分數
        /// </summary>
        public int m_iTotalLineScore;
        /// <summary>
        /// 所有中獎線的數據
        /// </summary>
        public List<LineData> m_LineData = new List<LineData>();
        /// <summary>
        /// 是否有中獎線
        /// </summary>
        public bool m_HasLine;
        /// <summary>
        /// bonus的圖標
        /// </summary>
        public List<int> m_BonusIconsData = new List<int>();
        /// <summary>
        /// 标记bonus的图标位置
        /// </summary>
        public bool[] m_bBonusDataMap = new bool[19];
        /// <summary>
        /// 是否有bonus
        /// </summary>
        public bool m_HasBonus;
        /// <summary>
        /// 比例
        /// </summary>
        public bool[] m_bIsRatio = new bool[8];
        /// <summary>
        /// 获得bonus数据
        /// </summary>
        public List<BonusData> m_BonusData = new List<BonusData>();

        /// <summary>
        /// 消除的圖標
        /// </summary>
        public List<int> m_ExplodeIcons = new List<int>();
        /// <summary>
        /// 是否消除
        /// </summary>
        public bool[] m_IsExplode = new bool[19];
        /// <summary>
        /// explode状态
        /// </summary>
        public bool m_HasExplode;
    }
}
