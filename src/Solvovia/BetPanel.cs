/*
 * Keeps a list of bets per player: a fixed row for this player and a scrolling grid with one row
 * per other player. Grid rows are found by the name in their first label. updateOther creates a
 * row from the betInfo prefab when no row has that name, and remove destroys one. Both lay the
 * grid out again through updatePosition, which turns dragging and the scrollbar on only when rows
 * exceed m_nMaxOnePageNum.
 */
using UnityEngine;

namespace Solvovia
{
    public class BetPanel : MonoBehaviour
    {

        public GameObject betInfo;
        public UIGrid grid;
        public BetInfo self;

        public UIPanel m_Panel;
        public UIScrollView m_ScrollView;
        public UIScrollBar m_ScrollBar;

        private int i;
        public int m_nMaxOnePageNum = 5;

        public void init()
        {

            int count = grid.transform.childCount;

            // Rows are detached before Destroy because Destroy takes effect later, and the grid
            // would otherwise still count them during layout.
            for (i = count - 1; i >= 0; i--)
            {
                GameObject temp = grid.transform.GetChild(i).gameObject;
                temp.transform.parent = null;
                Destroy(temp);
            }

            updatePosition();
            m_ScrollView.ResetPosition();
        }

        private void updatePosition()
        {
            // Clipping and panel position are reset before the rows are laid out again.
            m_Panel.clipOffset = new Vector2(0, 0);
            m_Panel.transform.localPosition = new Vector3(-108, 14, 0);
            grid.Reposition();

            // With one page or fewer, the view is reset and rows can't be dragged.
            if (grid.transform.childCount <= m_nMaxOnePageNum)
            {
                m_ScrollView.ResetPosition();
                for (i = 0; i < grid.transform.childCount; i++)
                {
                    grid.transform.GetChild(i).GetComponent<UIDragScrollView>().enabled = false;
                }
            }
            else
            {
                m_ScrollBar.foregroundWidget.GetComponent<BoxCollider>().enabled = true;
                m_ScrollBar.backgroundWidget.GetComponent<BoxCollider>().enabled = true;
                m_ScrollView.UpdatePosition();
                for (i = 0; i < grid.transform.childCount; i++)
                {
                    grid.transform.GetChild(i).GetComponent<UIDragScrollView>().enabled = true;
                }
            }
        }

        public void updateSelf(string a_name, int a_banker, int a_player, int a_tie, int a_bankerPair, int a_playerPair)
        {
            self.infoName = a_name;
            self.banker = a_banker;
            self.player = a_player;
            self.tie = a_tie;
            self.bankerPair = a_bankerPair;
            self.playerPair = a_playerPair;
        }

        public void updateOther(string a_name, int a_banker, int a_player, int a_tie, int a_bankerPair, int a_playerPair)
        {
            BetInfo bi = null;
            GameObject go = null;
            for (i = 0; i < grid.transform.childCount; i++)
            {
                go = grid.transform.GetChild(i).gameObject;
                // Rows are matched by exact name, and the first match wins.
                if (go.GetComponent<BetInfo>().infoName.Equals(a_name))
                {
                    bi = go.GetComponent<BetInfo>();
                    break;
                }
            }

            if (bi == null)
            {
                go = Instantiate(betInfo) as GameObject;
                // A new row's object is named by its position when created, the child count plus
                // one.
                go.name = (grid.transform.childCount + 1).ToString();
                go.transform.parent = grid.transform;
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localScale = new Vector3(1, 1, 1);

                bi = go.GetComponent<BetInfo>();

                updatePosition();
            }

            bi.infoName = a_name;
            bi.banker = a_banker;
            bi.player = a_player;
            bi.tie = a_tie;
            bi.bankerPair = a_bankerPair;
            bi.playerPair = a_playerPair;
        }


        /// <summary>
        /// betMoneys[0] to betMoneys[4] are passed in area order: banker, player, tie, bankerPair,
        /// playerPair.
        /// </summary>
        public void updateSelf(PlayerContent pInfo)
        {
            updateSelf(pInfo.cName, pInfo.betMoneys[0], pInfo.betMoneys[1], pInfo.betMoneys[2], pInfo.betMoneys[3], pInfo.betMoneys[4]);
        }

        public void updateOther(PlayerContent pInfo)
        {
            updateOther(pInfo.cName, pInfo.betMoneys[0], pInfo.betMoneys[1], pInfo.betMoneys[2], pInfo.betMoneys[3], pInfo.betMoneys[4]);
        }

        public void remove(string a_name)
        {
            for (i = 0; i < grid.transform.childCount; i++)
            {
                GameObject go = grid.transform.GetChild(i).gameObject;
                BetInfo bt = go.GetComponent<BetInfo>();

                if (bt.infoName.Equals(a_name))
                {
                    // Detaching before Destroy keeps the removed row out of the layout that
                    // updatePosition runs right after.
                    go.transform.parent = null;
                    Destroy(go);

                    updatePosition();
                    return;
                }
            }
        }

        /// <summary>
        /// Blanks the amounts in this player's row and in every grid row, but keeps the rows and
        /// their names.
        /// </summary>
        public void Reset()
        {
            self.Reset();

            for (i = 0; i < grid.transform.childCount; i++)
            {
                GameObject go = grid.transform.GetChild(i).gameObject;
                BetInfo bt = go.GetComponent<BetInfo>();

                bt.Reset();
            }
        }
    }
}
