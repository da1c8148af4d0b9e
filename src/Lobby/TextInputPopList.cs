/*
 * Turns a UIInput into a combo box. addItem fills a table of label items inside a scroll view, and
 * clicking the drop area opens or closes that list. Clicking an item copies its label text into
 * the UIInput on the same object and closes the list. Item labels stay unique, because addItem
 * returns an existing item with matching text instead of adding another.
 */
#region

using System;
using Communication;
using UnityEngine;

using UnityEngine.UI;

#endregion

namespace Lobby
{
    /// <summary>
    ///     친구 추천 드롭박스 부분.
    /// </summary>
    public class TextInputPopList : MonoBehaviour
    {

        public UIScrollView m_scrollView;
        public UITable m_table;
        public GameObject itemPrefab;

        public GameObject m_scrollViewBG;

        public GameObject dropColliderObject;

        private void Start()
        {
            if (this.m_scrollView)
            {
                // The click target is dropColliderObject when it is set and this object otherwise;
                // the toggle is only hooked up when a scroll view exists at Start.
                UIEventListener.Get(this.dropColliderObject == null ? this.gameObject : this.dropColliderObject).onClick = (go) =>
                {
                    if (this.m_table == null)
                    {
                        return;
                    }

                    // An empty table never opens the list.
                    if (this.m_table.transform.childCount == 0)
                    {
                        return;
                    }

                    this.setScrollView(!m_scrollView.gameObject.activeSelf);
                };
                // The list starts closed.
                this.setScrollView(false);
            }
        }

        /// <summary>
        /// The scroll view and its background are always shown or hidden together.
        /// </summary>
        private void setScrollView(bool a_enabled)
        {
            if (this.m_scrollView)
            {
                this.m_scrollView.gameObject.SetActive(a_enabled);
            }

            if (this.m_scrollViewBG)
            {
                this.m_scrollViewBG.SetActive(a_enabled);
            }
   
        }

        /// <summary>
        /// Returns null when the prefab or table is missing, and returns the existing item for
        /// repeated text, so callers can restyle it.
        /// </summary>
        public GameObject addItem(string text)
        {
            if (this.itemPrefab == null)
            {
                return null;
            }

            if (this.m_table == null)
            {
                return null;
            }

            for (int i = 0; i < this.m_table.transform.childCount; i++)
            {
                Transform childItem = this.m_table.transform.GetChild(i);
                if (childItem == null)
                {
                    continue;
                }

                UILabel childlabel = childItem.GetComponent<UILabel>();
                if (childlabel == null)
                {
                    continue;
                }

                if (childlabel.text.Equals(text))
                {
                    return childItem.gameObject;
                }
            }


            GameObject go = Instantiate(itemPrefab) as GameObject;
            UIEventListener.Get(go).onClick = (goItem) =>
            {
                if (this.m_scrollView == null)
                {
                    return;
                }

                UILabel label_compItem = goItem.GetComponent<UILabel>();
                if (label_compItem == null)
                {
                    return;
                }

                // The input read here is the one on this component's object, which is where the
                // chosen value ends up.
                UIInput comp_input = GetComponent<UIInput>();
                if (comp_input == null)
                {
                    return;
                }

                comp_input.value = label_compItem.text;
                this.setScrollView(false);
            };

            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = text;
            }

            Transform trans = go.transform;
            trans.parent = this.m_table.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            // Asks the table to lay out its children again so the new item is included.
            this.m_table.repositionNow = true;
            return go;
        }



    }
}
