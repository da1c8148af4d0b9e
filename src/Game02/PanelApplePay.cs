/*
 * Inspector-set data for an Apple purchase panel: product identifiers, an item prefab, a grid and
 * the root, plus a two-value state enum.
 */
using UnityEngine;

namespace Game02
{
    public class PanelApplePay : MonoBehaviour
    {
        #region Fields


        public string[] productIdentifiers;
        public GameObject iOSIAPItem;

        public UIGrid grid;

        public Game02 root;

        private enum GUIState
        {
            Loading,
            MainUI
        };

        #endregion
    }
}
