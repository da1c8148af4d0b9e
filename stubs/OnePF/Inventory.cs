// Stand-in for OnePF's Inventory, Purchase and SkuDetails: plain data of the store's answers. An inventory
// holds the products' details by sku and the purchases owned (bought, not yet consumed).
using System.Collections.Generic;

namespace OnePF
{
    public class Inventory
    {
        readonly Dictionary<string, SkuDetails> m_SkuMap = new Dictionary<string, SkuDetails>();
        readonly List<Purchase> m_Purchases = new List<Purchase>();

        public SkuDetails GetSkuDetails(string sku)
        {
            SkuDetails details;
            return sku != null && m_SkuMap.TryGetValue(sku, out details) ? details : null;
        }

        public List<Purchase> GetAllPurchases()
        {
            return new List<Purchase>(m_Purchases);
        }

        internal void AddSkuDetails(SkuDetails details)
        {
            m_SkuMap[details.Sku] = details;
        }

        /// <summary>
        /// Kept as a list, so one sku may appear twice; OnePF keys purchases by sku.
        /// </summary>
        internal void AddPurchase(Purchase purchase)
        {
            m_Purchases.Add(purchase);
        }

        internal bool ErasePurchase(Purchase purchase)
        {
            return purchase != null && m_Purchases.Remove(purchase);
        }
    }

    public class Purchase
    {
        public string Sku { get; set; }
        public string OrderId { get; set; }
        public string DeveloperPayload { get; set; }
        public string OriginalJson { get; set; }
        public string Signature { get; set; }
    }

    public class SkuDetails
    {
        public string Sku { get; set; }
        public string Title { get; set; }
        public string Price { get; set; }
        public string Description { get; set; }
    }
}
