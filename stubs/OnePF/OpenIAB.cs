// Stand-in for OnePF OpenIAB (the Google Play store is not reached): a plain billing service that answers
// unpaid. init binds the service (billingSupportedEvent), queryInventory answers the store's inventory
// (empty: no products, no purchases), purchaseProduct raises purchaseFailedEvent, consumeProduct consumes
// only what was bought. Only a test's own call (OpenIAB.ListProductForTest, OpenIAB.PayNextPurchaseForTest)
// lists a product or lets the next purchase succeed. Answers come a frame later, through OpenIABEventManager.
namespace OnePF
{
    public static class OpenIAB
    {
        public static void init(Options options)
        {
            OpenIABEventManager live = OpenIABEventManager.Get();
            live.Later(delegate
            {
                live.m_Bound = true;
                OpenIABEventManager.RaiseBillingSupported();
            });
        }

        public static void unbindService()
        {
            OpenIABEventManager live = OpenIABEventManager.Live;
            if (live != null)
                live.m_Bound = false;
        }

        public static void queryInventory(string[] skus)
        {
            OpenIABEventManager live = OpenIABEventManager.Get();
            live.Later(delegate
            {
                if (!live.m_Bound)
                {
                    OpenIABEventManager.RaiseQueryInventoryFailed("billing service is not set up");
                    return;
                }
                Inventory inventory = new Inventory();
                foreach (string sku in skus)
                {
                    SkuDetails details = live.m_Store.GetSkuDetails(sku);
                    if (details != null)
                        inventory.AddSkuDetails(details);
                }
                foreach (Purchase purchase in live.m_Store.GetAllPurchases())
                    inventory.AddPurchase(purchase);
                OpenIABEventManager.RaiseQueryInventorySucceeded(inventory);
            });
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            OpenIABEventManager live = OpenIABEventManager.Get();
            live.Later(delegate
            {
                Purchase purchase = live.m_NextPurchase;
                if (!live.m_Bound || purchase == null)
                {
                    OpenIABEventManager.RaisePurchaseFailed(live.m_Bound ? "not paid" : "billing service is not set up");
                    return;
                }
                live.m_NextPurchase = null;
                purchase.Sku = sku;
                purchase.DeveloperPayload = developerPayload;
                live.m_Store.AddPurchase(purchase);
                OpenIABEventManager.RaisePurchaseSucceeded(purchase);
            });
        }

        public static void consumeProduct(Purchase purchase)
        {
            OpenIABEventManager live = OpenIABEventManager.Get();
            live.Later(delegate
            {
                if (live.m_Bound && live.m_Store.ErasePurchase(purchase))
                    OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
                else
                    OpenIABEventManager.RaiseConsumePurchaseFailed("item not owned");
            });
        }

        // For tests only: the store lists this product.
        public static void ListProductForTest(SkuDetails details)
        {
            OpenIABEventManager.Get().m_Store.AddSkuDetails(details);
        }

        // For tests only: the next purchaseProduct is paid and answers this purchase.
        public static void PayNextPurchaseForTest(Purchase purchase)
        {
            OpenIABEventManager.Get().m_NextPurchase = purchase;
        }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Options
    {
        public OptionsVerifyMode verifyMode;
        public System.Collections.Generic.Dictionary<string, string> storeKeys = new System.Collections.Generic.Dictionary<string, string>();
    }

    public enum OptionsVerifyMode
    {
        VERIFY_SKIP
    }
}
