// Stand-in for the com.apptutti.sdk ad, billing and sign-in SDK, which can't be had here. It answers
// a local user; Pay answers unpaid unless a test's own call sets acceptPay; the ads are only logged.
// Init and Pay answer on the next frame, as the SDK's Java side answers after the call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.apptutti.sdk
{
    public class UserInfo
    {
        public string userId;
    }

    public class PurchaseInfo
    {
        public string productId;
        internal string cpOrderId;
    }

    public class PayResult
    {
        public string productId;
        public string cpOrderId;
    }

    public class IInitListener(Action<UserInfo> onSuccess, Action<string> onFailure)
    {
        internal readonly Action<UserInfo> onSuccess = onSuccess;
        internal readonly Action<string> onFailure = onFailure;
    }

    public class IQueryListener(Action<List<PurchaseInfo>> onSuccess, Action<string> onFailure)
    {
        internal readonly Action<List<PurchaseInfo>> onSuccess = onSuccess;
        internal readonly Action<string> onFailure = onFailure;
    }

    public class IPayListener(Action<PayResult> onSuccess, Action<string> onFailure)
    {
        internal readonly Action<PayResult> onSuccess = onSuccess;
        internal readonly Action<string> onFailure = onFailure;
    }

    public class IConsumeListener(Action onSuccess, Action<string> onFailure)
    {
        internal readonly Action onSuccess = onSuccess;
        internal readonly Action<string> onFailure = onFailure;
    }

    public class IAdsListener(Action onLoad, Action onComplete)
    {
        internal readonly Action onLoad = onLoad;
        internal readonly Action onComplete = onComplete;
    }

    public class ApptuttiSDK
    {
        static readonly ApptuttiSDK instance = new ApptuttiSDK();
        readonly List<PurchaseInfo> unconsumed = new List<PurchaseInfo>();
        int orders;
        public bool acceptPay;
        public bool adsEnabled = true;
        public bool sdkExit;

        public static ApptuttiSDK GetInstance() => instance;
        public bool IsAdsEnabled() => adsEnabled;
        public bool ShouldUseSDKExit() => sdkExit;
        public void Init(IInitListener listener) => Engine.Later(() => listener.onSuccess(new UserInfo { userId = "local-user" }));

        public void Pay(string productId, string userId, IPayListener listener)
        {
            if (!acceptPay)
            {
                Engine.Later(() => listener.onFailure("Pay failed: " + productId + " was not paid"));
                return;
            }
            var purchase = new PurchaseInfo { productId = productId, cpOrderId = "order-" + ++orders };
            unconsumed.Add(purchase);
            Engine.Later(() => listener.onSuccess(new PayResult { productId = productId, cpOrderId = purchase.cpOrderId }));
        }

        public void QueryInventory(string userId, IQueryListener listener) => listener.onSuccess(new List<PurchaseInfo>(unconsumed));
        public void ConsumePurchase(PurchaseInfo purchaseInfo, IConsumeListener listener) => ConsumePurchase(purchaseInfo.productId, purchaseInfo.cpOrderId, listener);

        public void ConsumePurchase(string productId, string cpOrderId, IConsumeListener listener)
        {
            if (unconsumed.Remove(unconsumed.Find(p => p.productId == productId && p.cpOrderId == cpOrderId))) listener.onSuccess();
            else listener.onFailure("Consume failed: no unconsumed " + productId + " " + cpOrderId);
        }

        public void BannerAd() => Debug.Log("SDK: banner ad shown");
        public void InterstitialAd() => Debug.Log("SDK: interstitial ad shown");
        public void MoreGame() => Debug.Log("SDK: more games shown");
        public void Exit() => Debug.Log("SDK: exit dialog shown");

        public void RewardedVideoAd(IAdsListener listener)
        {
            Debug.Log("SDK: rewarded video shown");
            listener.onLoad();
            listener.onComplete();
        }
    }
}
