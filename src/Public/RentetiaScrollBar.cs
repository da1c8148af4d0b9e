/*
 * Shows a long list of data objects through a fixed set of NGUI grid rows, as a window of
 * grid.transform.childCount items that begins at startIndex. The up and down buttons and the
 * UIScrollBar all end in Refresh. Refresh hides every row, binds objects[startIndex],
 * objects[startIndex+1] and so on to the grid children in order, then moves the bar to match.
 * Refresh writes bar.value itself, so a button click sets refreshByUpDownButtons and the next
 * onValueChange skips once instead of working the index out again from the bar. AddObject,
 * DelObject and Clear edit the list, using each object's name as its key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Public
{
    //Rentetia's extern scroll bar. 
    //no native manner of NGUI
    public class RentetiaScrollBarHandler : MonoBehaviour
    {
        /// <summary>
        /// Full data list; the row at child position i of grid shows objects[startIndex + i].
        /// </summary>
        public List<RentetiaScrollBarObject> objects = new List<RentetiaScrollBarObject>();
        public UIGrid grid;
        /// <summary>
        /// The buttons keep this between 0 and objects.Count minus the child count, but Refresh
        /// stores whatever index it is given.
        /// </summary>
        private int startIndex = 0;                            //to get a index for first of visable object
        public bool hideWhenStart = true;                    //hide when the application run
        /// <summary>
        /// One-shot flag, set just before a button-driven Refresh so onValueChange ignores the bar
        /// change that Refresh then makes.
        /// </summary>
        private bool refreshByUpDownButtons = false;        //protect flag

        // Use this for initialization
        void Start()
        {
            initButtons();
            initScrollBar();
            if (hideWhenStart)
            {
                // startIndex is still 0 here, so HideAll deactivates every grid child before any
                // data is bound.
                HideAll();
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        //register expression for the buttons of ScrollBar
        private void initButtons()
        {
            // Handlers are chosen by GameObject name, so a child button with any name other than
            // ButtonDown or ButtonUp gets no click handler.
            foreach (UIImageButton btn in GetComponentsInChildren<UIImageButton>())
            {
                if (btn.name == "ButtonDown")
                {
                    UIEventListener.Get(btn.gameObject).onClick = onClickButtonDown;
                }
                else if (btn.name == "ButtonUp")
                {
                    UIEventListener.Get(btn.gameObject).onClick = onClickButtonUp;
                }
            }
        }

        //regist onChange expression for scroll bar
        private void initScrollBar()
        {
            UIScrollBar bar = GetComponent<UIScrollBar>();
            if (bar == null)
            {
                return;
            }

            // Without a UIScrollBar on this object, only the two buttons can scroll.
            bar.onChange.Add(new EventDelegate(onValueChange));
        }

        //recalculate startIndex when scroll bar moved
        //refresh all elements
        private void onValueChange()
        {
            // Consumes the flag; this change came from Refresh setting bar.value after a button
            // click, and the index is already correct.
            if (refreshByUpDownButtons)
            {
                refreshByUpDownButtons = false;
                return;
            }

            UIScrollBar bar = GetComponent<UIScrollBar>();
            if (bar == null)
            {
                return;
            }

            // temp is the number of steps the window can move; e.g. 12 objects and 5 rows give 7,
            // and bar.value 0.5 maps to (int)3.5 = 3. When every object fits, temp <= 0 and the
            // bar does nothing.
            int temp = objects.Count - grid.transform.childCount;
            if (temp <= 0)
            {
                return;
            }
            if (startIndex != (int)(bar.value * temp))
            {
                Refresh((int)(bar.value * temp));
            }
        }

        //symbol to refresh
        //  top to down
        private void onClickButtonDown(GameObject go)
        {
            if (grid == null)
            {
                return;
            }
            if (grid.transform == null)
            {
                return;
            }
            int temp = objects.Count - grid.transform.childCount;
            // Moves the window one item later, only while it has not reached its last start
            // position.
            if (startIndex < temp)
            {
                refreshByUpDownButtons = true;
                Refresh(startIndex + 1);
            }
        }

        //scroll bar symbol to fresh
        //button down to top
        private void onClickButtonUp(GameObject go)
        {
            if (startIndex > 0)
            {
                refreshByUpDownButtons = true;
                Refresh(startIndex - 1);
            }
        }

        //add single element
        public bool AddObject(RentetiaScrollBarObject a_obj)
        {
            if (a_obj == null)
            {
                return false;
            }

            // Names act as keys: a duplicate name updates the existing item through ModifyByObject
            // and returns false, so true means a new item was appended; neither path calls
            // Refresh.
            foreach (RentetiaScrollBarObject obj in objects)
            {
                if (obj.name == a_obj.name)
                {
                    obj.ModifyByObject(a_obj);
                    return false;
                }
            }
            objects.Add(a_obj);
            return true;
        }

        //del an element
        public void DelObject(RentetiaScrollBarObject obj)
        {
            if (obj == null)
            {
                return;
            }
            DelObject(obj.name);
        }

        //del an element by names
        public void DelObject(string a_name)
        {
            foreach (RentetiaScrollBarObject obj in objects)
            {
                if (obj.name == a_name)
                {
                    // Breaking right after Remove stops the foreach before it continues over the
                    // changed list; only the first match is removed.
                    objects.Remove(obj);
                    break;
                }
            }
            // Clamps the window so it still fits after the removal, e.g. startIndex 7 with 11
            // objects and 5 rows becomes 6; with no grid the index becomes 0 and Refresh returns
            // at once.
            int maxIndex = grid == null ? 0 : Math.Max(0, objects.Count - grid.transform.childCount);
            Refresh(Math.Min(startIndex, maxIndex));
        }

        //clear list
        public void Clear()
        {
            objects.Clear();
            Refresh(0);
        }

        //hide all
        //set _gameObject of element to null
        private void HideAll()
        {
            if (grid == null)
            {
                return;
            }
            if (grid.transform == null)
            {
                return;
            }
            // Rows map to objects starting at startIndex, so each hidden row also clears the
            // _gameObject link of the item it was showing.
            int temp = startIndex;
            foreach (Transform t in grid.transform)
            {
                if (t.gameObject == null)
                {
                }
                else
                {
                    t.gameObject.SetActive(false);
                    if (temp < objects.Count)
                    {
                        objects[temp]._gameObject = null;
                    }
                    temp++;
                }
            }
        }

        //refresh for a new startIndex
        public void Refresh(int newIndex)
        {
            if (grid == null)
            {
                return;
            }

            // Hiding runs before startIndex changes, so the items of the old window are the ones
            // unlinked.
            HideAll();

            //use original startIndex when newIndex is -1
            if (newIndex == -1)
            {
                newIndex = startIndex;
            }

            startIndex = newIndex;

            int temp = startIndex;

            // Rows are filled in child order; rows beyond the end of the list stay hidden from
            // HideAll.
            foreach (Transform t in grid.transform)
            {
                if (t.gameObject == null)
                {                   //exit when t is null
                    break;
                }

                if (temp >= objects.Count)
                {
                    break;
                }

                //get element from element_array
                RentetiaScrollBarObject obj = objects[temp];
                if (obj == null)
                {                   //break if there's no element
                    break;
                }

                t.gameObject.SetActive(true);
                //assign element to t's _gameObject
                obj.SetToGameObject(t.gameObject);

                temp++;
            }

            //renew scroll bar for visable items
            UIScrollBar bar = GetComponent<UIScrollBar>();
            if (bar != null)
            {
                // Bar position is startIndex divided by the number of steps, e.g. startIndex 3 of
                // 7 gives about 0.43; a negative step count is replaced by 1.
                int ccountTemp = objects.Count - grid.transform.childCount;
                if (ccountTemp < 0)
                {
                    ccountTemp = 1;
                }
                float currTemp = bar.value;
                float targetTemp = (float)startIndex / (float)ccountTemp;
                float valueTemp = Math.Abs(targetTemp - currTemp);
                // Differences up to 0.01 leave the bar alone, so it is not written again when it
                // already points at this index.
                if (valueTemp > 0.01)
                {
                    bar.value = targetTemp;
                }
            }
        }
    }

    //item for RentetiaScrollBar
    public abstract class RentetiaScrollBarObject
    {
        /// <summary>
        /// Row that shows this item; Refresh passes the row to SetToGameObject, and HideAll sets
        /// this field back to null.
        /// </summary>
        public GameObject _gameObject;
        /// <summary>
        /// AddObject and DelObject find items by this value.
        /// </summary>
        public string name { get; set; }
        public abstract void SetToGameObject(GameObject go);
        public abstract void ModifyByObject(RentetiaScrollBarObject a_obj);
    }
}
