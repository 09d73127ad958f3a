/*
 * Connects to Android in-app billing and handles purchases of characters and gold packages.
 * ConnectStore registers listeners, adds product ids from the character and gold package databases
 * and starts setup; OnBillingConnected then requests product details, and OnRetriveProductsFinised
 * marks the store connected and copies prices and owned characters into the databases. A purchase
 * keeps its requesting object and reports results to it by message: character purchases are
 * reported directly, anything else is consumed first and then passed to Purchase with the selected
 * product's diamond amount. A loader widget with a timeout is shown while connecting and while a
 * purchase is pending.
 */
using UnityEngine;
using UnionAssets.FLE;
using Wing;

public class StoreManager : MonoSingleton<StoreManager>
{

    /// <summary>
    /// Seconds the loader widget is given before RequestTimeOut is named as its callback on this
    /// object.
    /// </summary>
    private const float timeOutInSeconds = 12f;

    private const string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";

    private const string fbProductUrl = "http://store.example/FB/Products/{0}.html";

    /// <summary>
    /// Product chosen by SelectStoreItem or SelectGoldStoreItem; read by OnOkToBuy, OnOkToBuyGold
    /// and after a consume. Null until one is selected.
    /// </summary>
    private WingCurrencyProduct _selectedProduct;

    /// <summary>
    /// Set only after product details are retrieved; the title screen polls it to leave its store
    /// state.
    /// </summary>
    public bool isConnected;
    /// <summary>
    /// Object that started the latest purchase; it receives OnPurchaseSuccess, OnPurchaseFailed or
    /// OnConsumeSuccess. Each new purchase replaces it.
    /// </summary>
    private GameObject requestObject;

    public void ConnectStore()
    {

        // Once the inventory has loaded, calling again does nothing, so listeners and products are
        // not added twice.
        if (!AndroidInAppPurchaseManager.instance.IsInventoryLoaded)
        {

            // Listeners go in before loadStore starts the setup whose results they receive.
            AddAllStoreKitEventListener();

            //Adding all product from DB
            foreach (InAppCharacter p in MonoSingleton<CharacterDB>.instance.list_character)
            {
                // Characters with an empty product id are skipped; gold packages are all added
                // without this check.
                if (!string.IsNullOrEmpty(p.productIdentify))
                {
                    AndroidInAppPurchaseManager.instance.addProduct(p.productIdentify);
                }
            }

            foreach (GoldPackage p in MonoSingleton<GoldPackageDB>.instance.list_goldPackage)
            {
                AndroidInAppPurchaseManager.instance.addProduct(p.productIdentify);
            }

            // Starts billing setup; the result arrives in OnBillingConnected.
            AndroidInAppPurchaseManager.instance.loadStore(base64EncodedPublicKey);

            // The loader gets this object and RequestTimeOut as its timeout callback;
            // OnRetriveProductsFinised or OnOkToCloseLoader closes it.
            MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("LOADING", this.gameObject, timeOutInSeconds, "RequestTimeOut");

        }
    }

    void RequestTimeOut()
    {
        // A null receiver and empty function name make the box's OK only close it, as
        // UIConfirmBox.OnDone shows.
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Connection time out.", null, string.Empty);
    }

    public void SelectStoreItem(WingCurrencyProduct product)
    {
        _selectedProduct = product;
    }

    public void AndroidPurchase(string productId, GameObject req)
    {
        // The result comes back through OnProductPurchased, which closes this loader.
        MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("Connecting to server. Please wait", this.gameObject, timeOutInSeconds, "RequestTimeOut");
        requestObject = req;
        AndroidInAppPurchaseManager.instance.purchase(productId);
    }
    // ---------------------------------- Ios Call FUnction -----

    public void IOSPurchase(string productId, GameObject req)
    {
        MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("Connecting to server. Please wait", this.gameObject, timeOutInSeconds, "RequestTimeOut");
        requestObject = req;
        IOSInAppPurchaseManager.instance.buyProduct(productId);
    }

    public void OnOkToBuy()
    {
        // Requires SelectStoreItem to have stored a product first.
        Purchase(_selectedProduct.resultCurrency.diamond, _selectedProduct.productNameUnique);
    }

    public void OnCancelToBuy()
    {
    }

    public void SelectGoldStoreItem(WingCurrencyProduct product)
    {
        _selectedProduct = product;
    }

    public void OnOkToBuyGold()
    {
        PurchaseGold(_selectedProduct.resultCurrency.gold, _selectedProduct.productNameUnique);
    }

    public void OnCancelToBuyGold()
    {
    }

    #region AndroidStoreKit Event
    void OnBillingConnected(CEvent e)
    {
        BillingResult result = e.data as BillingResult;
        // One-shot listener: it removes itself, while the purchase and consume listeners stay
        // registered.
        AndroidInAppPurchaseManager.instance.removeEventListener(AndroidInAppPurchaseManager.ON_BILLING_SETUP_FINISHED, OnBillingConnected);

        if (result.isSuccess)
        {
            // Second step of connecting; it continues in OnRetriveProductsFinised.
            AndroidInAppPurchaseManager.instance.retrieveProducDetails();
        }
        else
        {
            // On failure isConnected stays false; OK on the box closes the loader through
            // OnOkToCloseLoader.
            MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget(result.message, this.gameObject, "OnOkToCloseLoader");
        }
    }

    void OnRetriveProductsFinised(CEvent e)
    {
        BillingResult result = e.data as BillingResult;
        AndroidInAppPurchaseManager.instance.removeEventListener(AndroidInAppPurchaseManager.ON_RETRIEVE_PRODUC_FINISHED, OnRetriveProductsFinised);

        if (result.isSuccess)
        {
            isConnected = true;
            MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
            UpdateStoreData();
        }
        else
        {
            MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget(result.message, this.gameObject, "OnOkToCloseLoader");
        }
    }

    /// <summary>
    /// Copies store prices into the databases as strings and grants any character the store reports
    /// as purchased but the local inventory lacks.
    /// </summary>
    void UpdateStoreData()
    {
        Debug.LogError("updateStoreData");
        foreach (InAppCharacter p in MonoSingleton<CharacterDB>.instance.list_character)
        {
            if (!string.IsNullOrEmpty(p.productIdentify))
            {
                p.unlockCost = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(p.productIdentify).price;
                if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(p.productIdentify)
                    && !MonoSingleton<DataManager>.instance.charInventory.HaveCharacter(p.nameID)
                    )
                {
                    MonoSingleton<DataManager>.instance.charInventory.AddChracter(p.nameID, p.stat);
                }
            }
            else
            {
                // Characters without a product id get an empty price string.
                p.unlockCost = string.Empty;
            }
        }

        foreach (GoldPackage p in MonoSingleton<GoldPackageDB>.instance.list_goldPackage)
        {
            p.price_diamon = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(p.productIdentify).price;
        }
    }

    void OnProductPurchased(CEvent e)
    {
        BillingResult result = e.data as BillingResult;
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();

        if (result.isSuccess)
        {
            // buyOnce marks a character SKU reported straight to the requester; anything else,
            // gold packages or a character with no requestObject, is consumed next.
            bool buyOnce = false;
            foreach (InAppCharacter p in MonoSingleton<CharacterDB>.instance.list_character)
            {
                if (p.productIdentify == result.purchase.SKU && requestObject != null)
                {
                    requestObject.SendMessage("OnPurchaseSuccess", result.purchase.SKU);
                    buyOnce = true;
                    break;
                }
            }
            if (!buyOnce)
            {
                // Consuming lets the product be bought again; characters skip it, so
                // IsProductPurchased keeps reporting them in UpdateStoreData.
                OnProcessingPurchasedProduct(result.purchase);
            }
        }
        else
        {
            if (requestObject != null)
            {
                requestObject.SendMessage("OnPurchaseFailed", "error");
            }
            MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget(result.message, this.gameObject, "OnOkToCloseLoader");
        }
    }

    void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        AndroidInAppPurchaseManager.instance.consume(purchase.SKU);
    }


    void OnProductConsumed(CEvent e)
    {
        BillingResult result = e.data as BillingResult;

        if (result.isSuccess)
        {
            // Consume failure takes the else branch, telling the requester and showing the store's
            // message.
            OnProcessingConsumeProduct(result.purchase);
        }
        else
        {
            if (requestObject != null)
            {
                requestObject.SendMessage("OnPurchaseFailed", "error");
            }
            MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget(result.message, this.gameObject, "OnOkToCloseLoader");
        }
    }

    void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
        if (requestObject != null)
        {
            requestObject.SendMessage("OnConsumeSuccess", purchase.SKU);
        }
        if (_selectedProduct != null)
            Purchase(_selectedProduct.resultCurrency.diamond, purchase.SKU);
    }

    #endregion

    /// <summary>
    /// Hooks all four billing events; ConnectStore calls it before the store loads.
    /// </summary>
    private void AddAllStoreKitEventListener()
    {
        AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_PURCHASED, OnProductPurchased);
        AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_CONSUMED, OnProductConsumed);
        AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_BILLING_SETUP_FINISHED, OnBillingConnected);
        AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_RETRIEVE_PRODUC_FINISHED, OnRetriveProductsFinised);
    }
    /// <summary>
    /// Unhooks the same four events.
    /// </summary>
    private void RemoveAllStoreKitEventListener()
    {
        AndroidInAppPurchaseManager.instance.removeEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_PURCHASED, OnProductPurchased);
        AndroidInAppPurchaseManager.instance.removeEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_CONSUMED, OnProductConsumed);
        AndroidInAppPurchaseManager.instance.removeEventListener(AndroidInAppPurchaseManager.ON_BILLING_SETUP_FINISHED, OnBillingConnected);
        AndroidInAppPurchaseManager.instance.removeEventListener(AndroidInAppPurchaseManager.ON_RETRIEVE_PRODUC_FINISHED, OnRetriveProductsFinised);
    }

    /// <summary>
    /// Callback named in confirm boxes so their OK closes any open loader.
    /// </summary>
    void OnOkToCloseLoader()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
    }

    //Diamond

    // -------------------------------------- Purchase Diamond -----------------------------------------

    void Purchase(int amount, string productId)
    {
        // Only logs the amount and id; nothing is credited here.
        Debug.LogError("Purchase" + amount + " " + productId);
    }

    /// <summary>
    /// Closes the loader, refreshes the profile widget and shows a completion box with no callback.
    /// </summary>
    void OnPurchaseComplete()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        MonoSingleton<NativeSingleton>.instance.UpdateUserProfileWidget();
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Buy completed", null, string.Empty);
    }

    void OnPurchaseFail()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Buy failed", null, string.Empty);
    }

    // ---------------------------------------------------------------------------------------------

    // -------------------------------------- Purchase Gold ----------------------------------------

    void PurchaseGold(int amount, string productId)
    {
        // Only logs the amount and id, like Purchase.
        Debug.LogError("PurchaseGold " + amount + " " + productId);
    }

    void OnPurchaseGoldComplete()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        MonoSingleton<NativeSingleton>.instance.UpdateUserProfileWidget();
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Buy completed", null, string.Empty);
    }

    /// <summary>
    /// Closes the loader and shows a failure box with no callback.
    /// </summary>
    void OnPurchaseGoldFail()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Buy failed", null, string.Empty);
    }

    // ---------------------------------------------------------------------------------------------
}
