/*
 * Drives an ad and payment SDK from an object that persists across scenes. Awake starts
 * initialization, and its success callback stores the user info and runs AfterInitialized.
 * AfterInitialized reads the ads flag, consumes purchases left unconsumed and then shows or hides
 * the ad controls. Each purchase goes pay, then consume, then deliver. Gold is saved in
 * PlayerPrefs under "Golds" and read back in Start, and UI buttons call the public methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.apptutti.sdk;
using UnityEngine.UI;

public class ApptuttiSDKDemo : MonoBehaviour
{

    private bool initialized;
    private bool adsEnabled;
    private UserInfo userInfo;
    private string productId;

    public InputField productIdField;
    public Button bannerAdButton;
    public Button interstitialAdButton;
    public Button videoAdButton;
    public Button moreGameButton;

    public int goldNum = 0;
    public Text goldText;

    private void Awake()
    {
        // Set this object persistent so that we can go to other scenes and call this SDK.
        DontDestroyOnLoad(gameObject);

        // Init reports through its listener. userInfo is only set once success arrives, and Pay
        // and QueryInventory read userInfo.userId, so they need a successful init first.
        ApptuttiSDK.GetInstance().Init(new IInitListener((UserInfo userInfo) =>
        {
            this.userInfo = userInfo;
            initialized = true;
            AfterInitialized();
        }, message =>
        {
            Debug.Log(message);
        }));

        // productId only changes when editing ends, so Buy uses the last committed text rather
        // than partial input.
        productIdField.onEndEdit.AddListener((string obj) => ProductIdEndEdit(productIdField.text));
    }

    private void Start()
    {
        // Get golds
        goldNum = PlayerPrefs.GetInt("Golds", 0);
        goldText.text = "Golds: " + goldNum;
    }

    /// <summary>
    /// Reached only from Awake's init callback. InitializeButton re-initializes without coming
    /// here.
    /// </summary>
    private void AfterInitialized()
    {
        // Check whether ads is enabled
        adsEnabled = ApptuttiSDK.GetInstance().IsAdsEnabled();

        // Query in case there're unconsumed product contains products
        ApptuttiSDK.GetInstance().QueryInventory(userInfo.userId, new IQueryListener((List<PurchaseInfo> purchaseInfos) => {
            // foreach gives each iteration its own purchaseInfo, so each consume callback checks
            // its own product even if it arrives after the loop has ended.
            foreach(var purchaseInfo in purchaseInfos)
            {
                ApptuttiSDK.GetInstance().ConsumePurchase(purchaseInfo, new IConsumeListener(() =>
                {
                    // Only "100golds" grants currency here (100 golds, reason "query"). Other
                    // products are only logged.
                    if (purchaseInfo.productId.Equals("100golds"))
                    {
                        IncreaseGolds(100, "query");
                        Debug.Log("[AfterQuery] Consume success, deliver one gold to player!");
                    } else
                    {
                        Debug.Log("[AfterQuery] Consume success, deliver " + purchaseInfo.productId + " to player!");
                    }
                    
                }, message => Debug.Log(message)));
            }
        }, message => Debug.Log(message)));

        // Handle advertisement
        HandleAds();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Escape key was pressed.");

            // When the SDK reports that it handles exit, it runs its own exit flow. Otherwise this
            // branch only logs.
            if (ApptuttiSDK.GetInstance().ShouldUseSDKExit())
            {
                ApptuttiSDK.GetInstance().Exit();
            }
            else
            {
                // Game exit
                Debug.Log("Game exit");
            }
        }
    }

    public void BuyOneGold()
    {
        Debug.Log("BuyOneGold");

        // Payment success does not deliver by itself. Gold is granted only in the consume
        // callback, and a purchase that stays unconsumed is what the inventory query in
        // AfterInitialized consumes later.
        ApptuttiSDK.GetInstance().Pay("100golds", userInfo.userId, new IPayListener((PayResult payResult) => {
            Debug.Log("onPaid");
            ApptuttiSDK.GetInstance().ConsumePurchase(payResult.productId, payResult.cpOrderId, new IConsumeListener(() =>
            {
                Debug.Log("onConsumed");
                IncreaseGolds(100, "paid");
                // Deliver one hundred gold to player
                Debug.Log("Consume success, deliver one hundred gold to player!");
            }, message =>
            {
                Debug.Log("Failed to consume => " + message);
            }));
        }, message =>
        {
            Debug.Log(message);
        }));
    }

    public void Buy()
    {
        Debug.Log("Buy");
        // Uses the product typed in the input field. The field stays null until an edit ends.
        ApptuttiSDK.GetInstance().Pay(productId, userInfo.userId, new IPayListener((PayResult payResult) => {
            Debug.Log("onPaid");
            // paid successfully, ready to consume.
            ApptuttiSDK.GetInstance().ConsumePurchase(payResult.productId, payResult.cpOrderId, new IConsumeListener(() =>
            {
                Debug.Log("onConsumed");
                // Deliver your product to player
                Debug.Log("Consume success, deliver " + productId + " to player!");
            }, message =>
            {
                Debug.Log("Failed to consume => " + message);
            }));
        }, message =>
        {
            Debug.Log(message);
        }));
    }

    public void InitializeButton()
    {
        Debug.Log("InitializeButton");
        // Refreshes userInfo but skips AfterInitialized, so the ads flag and pending purchases are
        // not handled again.
        ApptuttiSDK.GetInstance().Init(new IInitListener((UserInfo userInfo) =>
        {
            this.userInfo = userInfo;
            initialized = true;
        }, message =>
        {
            Debug.Log(message);
        }));
    }

    public void ExitButton()
    {
        Debug.Log("ExitButton");
        if (ApptuttiSDK.GetInstance().ShouldUseSDKExit())
        {
            ApptuttiSDK.GetInstance().Exit();
        } else
        {
            // Game exit
            Debug.Log("Game exit");
        }
    }

    public void HandleAds()
    {
        // adsEnabled is only set in AfterInitialized, so before init it is false and this branch
        // hides the interstitial and video buttons.
        if (adsEnabled)
        {
            ApptuttiSDK.GetInstance().BannerAd();
        }
        else
        {
            Debug.Log("Ads is not enabled");
            // Disabled ads
            interstitialAdButton.gameObject.SetActive(false);
            videoAdButton.gameObject.SetActive(false);
        }
    }

    public void BannerAd()
    {
        ApptuttiSDK.GetInstance().BannerAd();
    }

    public void InterstitialAd()
    {
        ApptuttiSDK.GetInstance().InterstitialAd();
    }

    public void VideoAd()
    {
        // The first delegate only logs a load. The second grants 10 golds with reason "video
        // complete".
        ApptuttiSDK.GetInstance().RewardedVideoAd(new IAdsListener(() => {
            Debug.Log("onAdsLoad");
        }, () => {
            IncreaseGolds(10, "video complete");
        }));
    }

    public void ShowMoreGame()
    {
        ApptuttiSDK.GetInstance().MoreGame();
    }

    /// <summary>
    /// Saves on every change so the count survives restarts. For example, 40 golds plus a video
    /// gives "Golds: 50, Reason: video complete" and stores 50.
    /// </summary>
    private void IncreaseGolds(int num, String reason)
    {
        goldNum += num;
        goldText.text = "Golds: " + goldNum + ", Reason: " + reason;
        PlayerPrefs.SetInt("Golds", goldNum);
    }

    public void ProductIdEndEdit(string productId)
    {
        Debug.Log("productId update to " + productId);
        this.productId = productId;
    }
}
