// Stand-in for NGUI's UIPopupList (NGUI, the UI kit, can't be had): a drop-down list of strings
// (items) with the chosen one (value). AddItem/Clear edit the list; CloseSelf closes the open list
// (nothing is drawn, so there is no list to close).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();

    [SerializeField] string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set { mSelectedItem = value; }
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }

    public void Clear()
    {
        items.Clear();
    }

    public void CloseSelf()
    {
    }
}
