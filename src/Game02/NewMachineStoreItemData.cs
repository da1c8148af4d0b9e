/*
 * Data for one machine store entry: title, ID, price, description.
 */
using UnityEngine;

namespace Game02
{
    public class NewMachineStoreItemData
    {
        public string Title;
        public string ID;
        public string Price;
        public string Description;
    }
}
