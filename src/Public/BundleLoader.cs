/*
 * Gives a panel object to the caller through a callback. A prefab stored in bundles under the name
 * wins; otherwise Resources.Load(name) is tried. The callback gets a new instance named like the
 * prefab, the prefab itself when bInstantiate is false, or null when nothing was found. It runs
 * before Create returns. Delete destroys what was handed out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Public
{
    // 載入面板 prefab (Resources/名稱) 並交給呼叫端; 找不到時以 null 回呼
    public static class BundleLoader
    {
        // 已下載的 bundle 面板 (名稱 → prefab); 此處不建 bundle, 由執行端 (測試) 放入
        public static readonly Dictionary<string, GameObject> bundles = new Dictionary<string, GameObject>();

        // 載入 name: bShowLoading 載入中顯示提示, bInstantiate 回呼產生的複本 (否則回呼 prefab 本身)
        public static void Create(string name, Action<GameObject> onLoaded = null, bool bShowLoading = false, bool bInstantiate = true)
        {
            if (bShowLoading)
            {
                Debug.Log("BundleLoader: loading " + name);
            }
            GameObject prefab;
            // A missing entry falls back to Resources, and so does an entry that compares equal to
            // null, such as a destroyed object.
            if (!bundles.TryGetValue(name, out prefab) || prefab == null)
            {
                prefab = Resources.Load(name) as GameObject;
            }
            GameObject go = null;
            if (prefab != null)
            {
                if (bInstantiate)
                {
                    go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                    go.name = prefab.name;
                }
                else
                {
                    // Without instantiating, the caller holds the shared prefab, not a copy.
                    go = prefab;
                }
            }
            else
            {
                Debug.LogWarning("BundleLoader: " + name + " not found");
            }
            if (onLoaded != null)
            {
                onLoaded(go);
            }
        }

        // 刪除載入的面板
        public static void Delete(GameObject go)
        {
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }
    }
}
