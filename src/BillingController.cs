/*
 * Connects to Google Play billing through AndroidInAppPurchaseManager and turns confirmed
 * purchases into gems or ad removal. init registers five product IDs, hooks the purchase, consume
 * and setup events, and loads the store. Setup success then requests product details, and when
 * those arrive owned products are consumed and isInited turns true. A purchase runs purchase, then
 * the on_product_purchased event, which consumes the item, then the on_product_consumed event,
 * which is the only place rewards are credited to StaticVariables. All state is static, so every
 * caller shares one connection and one pair of flags.
 */
using UnityEngine;
using GalaxyDefenseII;
using UnionAssets.FLE;

public class BillingController : MonoBehaviour
{
    /// <summary>
    /// Store product IDs, matched against purchase.SKU in the handlers below.
    /// </summary>
    public const string _80gems = "com.pelvetro.galaxydefense.80gems";
    public const string _300gems = "com.pelvetro.galaxydefense.300gems";
    public const string _600gems = "com.pelvetro.galaxydefense.600gems";
    public const string _1500gems = "com.pelvetro.galaxydefense.1500gems";
    public const string _2000gems = "com.pelvetro.galaxydefense.2000gems";
    public const string _3200gems = "com.pelvetro.galaxydefense.3200gems";
    public const string _6700gems = "com.pelvetro.galaxydefense.6700gems";
    public const string _10000gems = "com.pelvetro.galaxydefense.10000gems";
    public const string _13500gems = "com.pelvetro.galaxydefense.13500gems";
    public const string _20000gems = "com.pelvetro.galaxydefense.20000gems";
    public const string _removeads = "com.pelvetro.galaxydefense.removeads";

    private const string base64 = "YOUR_BASE64_ENCODED_PUBLIC_KEY";

    /// <summary>
    /// Set once init has run to the end, so later init calls return at once and listeners are never
    /// registered twice.
    /// </summary>
    private static bool ListnersAdded = false;

    /// <summary>
    /// Becomes true only after product details load successfully; if setup or the product query
    /// fails it stays false, because both one-shot listeners are already removed and init will not
    /// run again.
    /// </summary>
    private static bool _isInited = false;

    public static void init()
    {
        if (ListnersAdded)
        {
            return;
        }

        // Only these five IDs are registered, and UpdateStoreData checks the same five.
        AndroidInAppPurchaseManager.instance.addProduct(_80gems);
        AndroidInAppPurchaseManager.instance.addProduct(_300gems);
        AndroidInAppPurchaseManager.instance.addProduct(_600gems);
        AndroidInAppPurchaseManager.instance.addProduct(_2000gems);
        AndroidInAppPurchaseManager.instance.addProduct(_removeads);

        // enable store kit listners
        AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased",
            OnProductPurchased);
        AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed",
            OnProductConsumed);
        AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished",
            OnBillingConnected);

        // Essential. Initialize store with your key.
        AndroidInAppPurchaseManager.instance.loadStore(base64);
        ListnersAdded = true;
    }

    /// <summary>
    /// Starts a purchase; the result arrives later through OnProductPurchased, not as a return
    /// value.
    /// </summary>
    public static void purchase(string SKU)
    {
        AndroidInAppPurchaseManager.instance.purchase(SKU);
    }

    /// <summary>
    /// Requests consumption of an owned product; the outcome comes back through OnProductConsumed,
    /// which credits the reward.
    /// </summary>
    public static void consume(string SKU)
    {
        AndroidInAppPurchaseManager.instance.consume(SKU);
    }

    public static bool isInited
    {
        get { return _isInited; }
    }

    // Processing purchased product
    private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        // Every recognised product, remove-ads included, is consumed straight after purchase, so
        // nothing is credited at this point; unknown SKUs are ignored.
        switch (purchase.SKU)
        {
            case _80gems:
                consume(_80gems);
                break;
            case _300gems:
                consume(_300gems);
                break;
            case _600gems:
                consume(_600gems);
                break;
            case _2000gems:
                consume(_2000gems);
                break;
            case _removeads:
                consume(_removeads);
                break;
        }
    }

    private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
        // Rewards are paid only here, after the store confirms consumption; each case adds its gem
        // count and saves, so a 300-gem purchase takes TotalGem from 50 to 350, and remove-ads
        // also calls RemoveAds and adds 100 gems.
        switch (purchase.SKU)
        {
            case _80gems:
                StaticVariables.Instance.TotalGem += 80;
                StaticVariables.Instance.SaveGem();
                break;
            case _300gems:
                StaticVariables.Instance.TotalGem += 300;
                StaticVariables.Instance.SaveGem();
                break;
            case _600gems:
                StaticVariables.Instance.TotalGem += 600;
                StaticVariables.Instance.SaveGem();
                break;
            case _2000gems:
                StaticVariables.Instance.TotalGem += 2000;
                StaticVariables.Instance.SaveGem();
                break;
            case _removeads:
                StaticVariables.Instance.RemoveAds();
                StaticVariables.Instance.TotalGem += 100;
                StaticVariables.Instance.SaveGem();
                break;

            default:
                break;
        }
    }

    // Listners
    private static void OnProductPurchased(CEvent e)
    {
        BillingResult result = e.data as BillingResult;

        // Unsuccessful results skip consumption but are still logged.
        if (result.isSuccess)
        {
            OnProcessingPurchasedProduct(result.purchase);
        }

        Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
    }

    private static void OnProductConsumed(CEvent e)
    {
        BillingResult result = e.data as BillingResult;

        if (result.isSuccess)
        {
            OnProcessingConsumeProduct(result.purchase);
        }

        Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
    }

    private static void OnBillingConnected(CEvent e)
    {
        BillingResult result = e.data as BillingResult;

        // Removed before anything else, so this handler runs once per init whatever the outcome.
        AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished",
            OnBillingConnected);

        if (result.isSuccess)
        {
            // The listener is attached before the request so the completion event is not missed.
            AndroidInAppPurchaseManager.instance.addEventListener(
                "on_retrieve_produc_finished", OnRetrieveProductsFinised);
            AndroidInAppPurchaseManager.instance.retrieveProducDetails();
        }

        Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
    }

    //When we are connected to the Store
    private static void OnRetrieveProductsFinised(CEvent e)
    {
        BillingResult result = e.data as BillingResult;

        AndroidInAppPurchaseManager.instance.removeEventListener(
            "on_retrieve_produc_finished", OnRetrieveProductsFinised);

        if (result.isSuccess)
        {
            // Inventory is processed before the flag is set, so a true isInited means any owned
            // items have already had consumption requested.
            UpdateStoreData();
            _isInited = true;
        }
    }

    private static void UpdateStoreData()
    {
        foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.instance.inventory.products)
        {
            Debug.Log("Loaded product: " + p.title);
        }

        // Some times you need restore purchase after reinstall app or getting new device
        // Here is proper place to do it
        if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_80gems))
        {
            // Consuming goes through OnProductConsumed, so an item owned but never consumed is
            // credited now, for example 80 gems.
            consume(_80gems);
        }
        if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_300gems))
        {
            consume(_300gems);
        }
        if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_600gems))
        {
            consume(_600gems);
        }
        if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_2000gems))
        {
            consume(_2000gems);
        }
        if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_removeads))
        {
            consume(_removeads);
        }
    }
}
