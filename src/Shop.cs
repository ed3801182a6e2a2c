/*
 * Runs a Unity IAP store for three non-consumable packages, plus a fourth when isDopNoAds is set,
 * and keeps ownership as PlayerPrefs flags named "BuyPackage_" plus an index. Awake applies the
 * saved flags to the UI, then registers the products and starts initialization. Each purchase goes
 * through the Buying coroutine, which first checks connectivity and then starts a purchase. The
 * resulting ProcessPurchase call writes the flag, reapplies CheckPurchase and raises
 * UnlockContent. The code treats a product's position in products.all as the same index as in
 * inapp, for buying, pricing and flags. A "StartPurchase" flag of 1 makes the shop open and begin
 * the no-ads purchase on its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

/// <summary>
/// One store entry: its UI button, the Google Play product id (id), and the value registered as the
/// product's own id (discription).
/// </summary>
[System.Serializable]
public class InApp
{
	public GameObject but;
	public string id;
	public string discription;
}

public class Shop: MonoBehaviour, IStoreListener {
    /// <summary>
    /// Static and set only by the initialization callbacks; price labels, purchases and restore all
    /// wait on it.
    /// </summary>
    public static bool isInitialized;

    public static IStoreController           m_Controller = null;
    private IAppleExtensions                m_AppleExtensions;
    /// <summary>
    /// Set after InitiatePurchase and cleared in ProcessPurchase or OnPurchaseFailed; while it is
    /// set, Buying starts no new purchase.
    /// </summary>
    private bool                            m_PurchaseInProgress;
    private int                             m_SelectedItemIndex = -1;
    private Selectable                      m_InteractableSelectable;

    public GameObject                       shopPanel;
    public GameObject[]                     lockedItem;
    /// <summary>
    /// Needs at least three entries, or four when isDopNoAds is set, because products are added by
    /// fixed index.
    /// </summary>
    public InApp[]                          inapp;
    public GameObject                       noInternetPanel;
    /// <summary>
    /// When true, index 3 is registered as a separate no-ads product, and the bundle rule in
    /// CheckPurchase also requires it.
    /// </summary>
    public bool                             isDopNoAds;
    public string                           checkConnectionPage = "https://connectivity.example/admin/files/check_connection.html"; // Address of the page
    /// <summary>
    /// Written by WaitForRequest and read once the connectivity coroutine finishes.
    /// </summary>
    public bool isConnected;
    public static event ContainerUnlock     UnlockContent; // A callback to unlock what has been purchased.
    public delegate void ContainerUnlock();
    /// <summary>
    /// Wiping PlayerPrefs also erases every ownership flag, so all packages show as unbought.
    /// </summary>
    public bool ClearKey;


    // When the object is accessed, run initialization methods
    public void Awake() {
		// The wipe comes before CheckPurchase so the UI is built from the cleared state.
		if(ClearKey){PlayerPrefs.DeleteAll();}
        CheckPurchase();
        ThisInitialization();
    }

    // Initialization methods
    void ThisInitialization() {
		// These static delegates let other scripts start a purchase or a restore without holding a
		// reference to this object.
		Shop.OnBuy += this.Buy;
		Shop.OnRestore += this.RestorePurchase;

        var standardPurchasingModule = StandardPurchasingModule.Instance();
        standardPurchasingModule.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(standardPurchasingModule);
		// Each product is registered under discription, with its Google Play id mapped to id.
		builder.AddProduct(inapp[0].discription, ProductType.NonConsumable, new IDs(){
				{ inapp[0].id, GooglePlay.Name } });

		builder.AddProduct(inapp[1].discription, ProductType.NonConsumable, new IDs(){
				{ inapp[1].id, GooglePlay.Name } });

		builder.AddProduct(inapp[2].discription, ProductType.NonConsumable, new IDs(){
				{ inapp[2].id, GooglePlay.Name } });

		if(isDopNoAds)
		builder.AddProduct(inapp[3].discription, ProductType.NonConsumable, new IDs(){
				{ inapp[3].id, GooglePlay.Name } });


        // Initialization is asynchronous; the result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

	public void NotEvent()
	{
		AMEvents.Ad.CrossClicked -= Event;
		Debug.Log ("OffEvent");
	}

	/// <summary>
	/// Handler for the ad cross button: opens the shop and buys the bundle at index 2.
	/// </summary>
	void Event()
	{
		ShowShop ();
		Buy (2);
	}

	void Start()
	{
		AMEvents.Ad.EnableCross (false);
		AMEvents.Ad.CrossClicked += Event;

		for (int i = 0; i < inapp.Length; i++) {
			// A C# for loop shares one loop variable across iterations, so the closure captures a
			// per-iteration copy; without it, every button would call Buy(inapp.Length).
			int id = i;

			EventDelegate.Add (inapp[id].but.GetComponent<UIButton> ().onClick, delegate {
				Buy (id);
			} );
		}

		// StartScreen.NoAds sets this flag when the user asks to remove ads on the start screen.
		if (PlayerPrefs.GetInt ("StartPurchase") == 1) {
			Event ();
			CheckInternetConnection ();
		}
	}

	public void ShowOpenAndBuy0()
	{
		ShowShop ();
		Buy (0);
	}

	public void ShowOpenAndBuy1()
	{
		ShowShop ();
		Buy (1);
	}

	/// <summary>
	/// With a separate no-ads product, that product (index 3) is bought directly; otherwise the
	/// shop opens and the full bundle (index 2) is bought.
	/// </summary>
	public void BuyNoAds()
	{
		if (isDopNoAds) {
			Buy (3);
		} else {
			ShowShop ();
			Buy (2);
		}
	}

    void Update()
	{
		// Refreshes every frame from the store's localized prices, writing them to the label on
		// each button's first child.
		if (isInitialized) {

			for (int i = 0; i < inapp.Length; i++) {
				inapp [i].but.transform.GetChild (0).GetComponent<UILabel> ().text =m_Controller.products.all [i].metadata.localizedPriceString;
			}
		}
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        print("Start initialized Unity IAP");
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        isInitialized = true;

        // Repeats the start-up purchase here because a Buy called from Start before initialization
        // ends without purchasing.
        if (PlayerPrefs.GetInt ("StartPurchase") == 1) {
            BuyNoAds();
            print("OK");
        }
    }

	public static Action<int> OnBuy;
	public static Action OnRestore;

    public void Buy(int idPurchase) {
        StartCoroutine(Buying(idPurchase)); //init IE
    }


    /// <summary>
    /// Waits for the connectivity check, then starts a purchase only if it is online, the store is
    /// initialized and no purchase is pending. When offline, the check itself shows the no-internet
    /// panel.
    /// </summary>
    IEnumerator Buying(int id) {
        yield return StartCoroutine(ProcessCheckInternetConnection()); // check connection

        if (isConnected) {
            if (isInitialized) {
                Debug.Log("Buy package = " + id);

                if (m_PurchaseInProgress == true){
                    yield break;
                }

                m_Controller.InitiatePurchase(m_Controller.products.all[id]);
                m_PurchaseInProgress = true;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Finds the purchased product's index by id. For example, buying the product at position 1
    /// sets BuyPackage_1 to 1 and sends the "BuyPackage_1" analytics event.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        print("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt received for: " + e.purchasedProduct.definition.id);
        m_PurchaseInProgress = false;

        for(var i = 0; i < m_Controller.products.all.Length; i++)
		{
			if(m_Controller.products.all[i].definition.id == e.purchasedProduct.definition.id)
			{				
				PlayerPrefs.SetInt("BuyPackage_" + i, 1);
				AnalytiAll.EventManager.ButtonClick ("BuyPackage_" + i);
			}
		}

        // CheckPurchase may also derive BuyPackage_2 and update the UI, so it runs before Save,
        // which then persists both.
        CheckPurchase();

        PlayerPrefs.Save();
        if (UnlockContent != null) { //Notify the handler of the unlock the content
            UnlockContent();
        }

        // Complete tells Unity IAP the purchase is fully handled.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Bundle rule: owning packages 0 and 1, plus 3 when isDopNoAds is set, also grants package 2.
    /// With isDopNoAds false and flags 1+1=2, package 2 is granted. With it true and package 3
    /// missing, 1+1+0=2≠3, so package 2 is not granted. Flags are only ever set here, never
    /// cleared.
    /// </summary>
    public void CheckPurchase()
	{
		
		if (isDopNoAds) {
			if (PlayerPrefs.GetInt ("BuyPackage_0") + PlayerPrefs.GetInt ("BuyPackage_1") + PlayerPrefs.GetInt ("BuyPackage_3") == 3) {
				PlayerPrefs.SetInt ("BuyPackage_2", 1);
			}
		} else {
			if (PlayerPrefs.GetInt ("BuyPackage_0") + PlayerPrefs.GetInt ("BuyPackage_1") == 2) {
				PlayerPrefs.SetInt ("BuyPackage_2", 1);
			}
		}

		if (PlayerPrefs.GetInt ("BuyPackage_0") == 1) {
			inapp [0].but.SetActive (false);
			// Hides the buy button and turns on the fourth child of its parent in its place.
			inapp [0].but.transform.parent.transform.GetChild (3).gameObject.SetActive (true);
			lockedItem [0].SetActive (false);
		}

		if (PlayerPrefs.GetInt ("BuyPackage_1") == 1) {
			inapp [1].but.SetActive (false);
			inapp [1].but.transform.parent.transform.GetChild (3).gameObject.SetActive (true);
			lockedItem [1].SetActive (false);
		}

		// Package 2 unlocks all three items and turns off the banner ad; the index 3 button is
		// touched only when it was registered.
		if (PlayerPrefs.GetInt ("BuyPackage_2") == 1) {
			inapp [0].but.SetActive (false);
			inapp [1].but.SetActive (false);
			inapp [2].but.SetActive (false);
			if (isDopNoAds) {
				inapp [3].but.SetActive (false);
			}
			inapp [0].but.transform.parent.transform.GetChild (3).gameObject.SetActive (true);
			inapp [1].but.transform.parent.transform.GetChild (3).gameObject.SetActive (true);
			inapp [2].but.transform.parent.transform.GetChild (3).gameObject.SetActive (true);
			lockedItem [0].SetActive (false);
			lockedItem [1].SetActive (false);
			lockedItem [2].SetActive (false);
			AMEvents.Ad.Banner.DisableAd();
		}

		if (PlayerPrefs.GetInt ("BuyPackage_3") == 1) {
			AMEvents.Ad.Banner.DisableAd ();
			inapp [3].but.SetActive (false);
		}

	}


    /// <summary>
    /// Clearing the pending flag lets the next Buy proceed.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r) {
        print("Purchase failed: " + item.definition.id);
        print(r);
		TimeForShowAlert.ADS_Show ();

        m_PurchaseInProgress = false;
    }

    //error message
    public void OnInitializeFailed(InitializationFailureReason error) {

        isInitialized = false;
        // Purchasing has failed to initialize. Check InitializationFailureReason for more information
        print("Billing failed to initialize!");

        // A failure during a start-up purchase is shown to the user as the no-internet panel.
        if (PlayerPrefs.GetInt ("StartPurchase") == 1) {
			NoInternet ();
		}

        switch (error) {
            case InitializationFailureReason.AppNotKnown:
				Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
				Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
				Debug.Log("No products available for purchase!");
                break;
        }
    }


    // RESTORE
    public void RestorePurchase() {
        // Restore uses the Apple extension; restored purchases arrive through ProcessPurchase like
        // new ones.
        if (isInitialized) { 
            m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
            Debug.Log("RestoreIn");
        }
        Debug.Log("RestoreOut");
    }

    void OnTransactionsRestored(bool success) {
        Debug.Log("Transactions restored.");
    }

    void OnDeferred(Product item) {
        print("Purchase deferred: " + item.definition.id);
    }

    //CHECK CONNECTION
    public void CheckInternetConnection() {
        StartCoroutine(ProcessCheckInternetConnection());
    }

    /// <summary>
    /// Requests checkConnectionPage and shows the no-internet panel when isConnected ends up false.
    /// </summary>
    public IEnumerator ProcessCheckInternetConnection() {
        WWWForm form = new WWWForm();
        WWW www = new WWW(checkConnectionPage);
        StartCoroutine(WaitForRequest(www));
        yield return StartCoroutine(WaitForRequest(www));
        Debug.Log("Connect = " + !isConnected );
        if (!isConnected) {
            NoInternet();
        }
    }

    /// <summary>
    /// Any request error, whatever its kind, counts as being offline.
    /// </summary>
    public IEnumerator WaitForRequest(WWW www) {
        yield return www;

        if (www.error == null) {
            isConnected = true;
        } else {
            isConnected = false;
        }
    }

    public void NoInternet() {
		noInternetPanel.SetActive (true);
    }

    /// <summary>
    /// Dismissing the no-internet panel also hides the shop.
    /// </summary>
    public void CloseNoInternet() {
		noInternetPanel.SetActive (false);
		CloseShop ();
		TimeForShowAlert.ADS_Show ();
    }

    //ADDITIONAL METHODS
    //SHOW AND HIDE SHOP
    public void ShowShop()
	{
		CheckInternetConnection ();

		if(shopPanel.GetComponent<UIPanel>())
		{
			shopPanel.GetComponent<UIPanel>().alpha = 1f;
		}

		if(shopPanel.GetComponent<UIWidget>())
		{
			shopPanel.GetComponent<UIWidget>().alpha = 1f;
		}

		AnalytiAll.EventManager.ButtonClick ("shop_open");
	}
    public void CloseShop()
	{
		if(shopPanel.GetComponent<UIPanel>())
		{
			shopPanel.GetComponent<UIPanel>().alpha = 0f;
		}

		if(shopPanel.GetComponent<UIWidget>())
		{
			shopPanel.GetComponent<UIWidget>().alpha = 0f;
		}

		AnalytiAll.EventManager.ButtonClick ("shop_close");
    }

}
