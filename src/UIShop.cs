/*
 * Runs the in-app shop panel. Each buy button creates an order id, records the charge request with
 * TDGAVirtualCurrency, shows the buying overlay and starts a store purchase through Shop with a
 * product id. The public result callbacks credit currency, refresh the count label and switch the
 * purchase overlay to success or failure. Start sets the unlock-scene buttons from the saved flag
 * and asks Shop to check receipts that have not been verified. now_orderId holds the id of the
 * latest request, and OnBuyPointsSucceed reports that id as charged.
 */
using UnityEngine;
using System;

public class UIShop : MonoBehaviour {
    public static UIShop Instance;
    /// <summary>
    /// orderId is the last id generated and now_orderId is the id of the latest purchase request;
    /// both are static, so every shop instance shares them.
    /// </summary>
    public static string orderId;
    public static string now_orderId;
    GameObject juanzhouBg_;
    Shop shop;

    void Start() {
        Instance = this;
        // Looked up by name across the whole scene, so an object with this name must exist when
        // the shop opens.
        juanzhouBg_ = GameObject.Find("juanzhouBg_").gameObject;
        // Once the scene is unlocked, the unlock button is hidden and the lock object is shown;
        // otherwise the reverse.
        if (Singleton<UserData>.Instance.IsUnlockSeason)
        {
            juanzhouBg_.transform.FindChild("Bu_UnlockScene").gameObject.SetActive(false);
            juanzhouBg_.transform.FindChild("Bu_lock").gameObject.SetActive(true);

        } else
        {
            juanzhouBg_.transform.FindChild("Bu_UnlockScene").gameObject.SetActive(true);
            juanzhouBg_.transform.FindChild("Bu_lock").gameObject.SetActive(false);
        }

        // Shop is taken from the object named Main; on each open it checks receipts that are still
        // unverified.
        shop = GameObject.Find("Main").GetComponent<Shop>();
        if (null != shop)
        {
            shop.CheckNotVerifyReceipt();
        }
    }

    public void BtnExit()
    {
        GlobalManager.GloNowBackClick = BackClickState.Menu;
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        Destroy(gameObject);
    }

    /// <summary>
    /// The id joins the user id, the whole seconds since the Unix epoch measured in local time, and
    /// a random number from 1 to 9998, because Unity's integer Random.Range excludes its maximum.
    /// For example, user id 7, 1500 seconds and random 42 give "7150042". The id is also stored in
    /// the static orderId.
    /// </summary>
    private string GetOrderId()
    {

        DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long ticks = (long)((DateTime.Now) - dt).TotalSeconds;
        orderId = Singleton<UserData>.Instance.UserId + ticks.ToString() + UnityEngine.Random.Range(1, 9999);
        return orderId;
    }

    #region 支付

    /// <summary>
    ///解锁场景
    /// </summary>
    public void BtnUnlockScene()
    {   
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        // If the scene is already unlocked, the click plays its sound and nothing else happens: no
        // order is created.
        if (Singleton<UserData>.Instance.IsUnlockSeason)
            return;               
        now_orderId = GetOrderId();
        // Records a price of 1.99 and an amount of 500, the same 500 that OnUnlockSceneSuccess
        // grants.
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "解锁场景", 1.99, "USD", 500, "GooglePlay");
        PurchaseSituation_Buying(); //UI操作
        Shop.Purchase("cn.com.dorbefen.tadpole.season");

    }
    /// <summary>
    /// 解锁场景是否成功
    /// </summary>
    public void OnUnlockSceneSuccess()
    {
        // Sets the unlocked and compensation flags, grants 500, rewrites the count label, swaps
        // the unlock button for the lock object and switches the overlay from buying to success.
        // The achievement check then runs with the new unlocked flag.
        Singleton<UserData>.Instance.IsCompensationPoint = true;
        Singleton<UserData>.Instance.IsUnlockSeason = true;
        Singleton<UserData>.Instance.EphemeraCount += 500;
        TDGAVirtualCurrency.OnReward(500,"赠送500浮游");
        GameObject.Find("ephemeraCount").GetComponent<UILabel>().text = Singleton<UserData>.Instance.EphemeraCount.ToString();
        // 补偿浮游的操作
        GameObject.Find("juanzhouBg_").transform.FindChild("Bu_UnlockScene").gameObject.SetActive(false);
        GameObject.Find("juanzhouBg_").transform.FindChild("Bu_lock").gameObject.SetActive(true); //UI操作
        GameObject obj = GameObject.Find("UIPurchaseSituation").gameObject;
        obj.transform.FindChild("buying_now").gameObject.SetActive(false);
        obj.transform.FindChild("buy_Succes").gameObject.SetActive(true);
        Singleton<AchievementsManager>.Instance.UnlockNewSences(Singleton<UserData>.Instance.IsUnlockSeason);
    }

    /// <summary>
    /// 购买浮游
    /// </summary>
    public void BtnBuy200Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);

        // Every buy method follows this same sequence and differs only in the product id, price
        // and amount recorded.
        now_orderId = GetOrderId(); 
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买200浮游", 0.99, "USD", 200, "GooglePlay");            
        PurchaseSituation_Buying(); //UI操作
        Shop.Purchase("cn.com.dorbefen.tadpole.c200");      
    }

    /// <summary>
    /// 购买浮游
    /// </summary>
    public void BtnBuy440Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买440浮游", 1.99, "USD", 440, "GooglePlay");
        PurchaseSituation_Buying(); //UI操作
        Shop.Purchase("cn.com.dorbefen.tadpole.c440");
        
    }

    /// <summary>
    /// 购买浮游
    /// </summary>
    public void BtnBuy1200Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
        // The amount recorded here is separate from what is credited, because OnBuyPointsSucceed
        // adds whatever count its caller passes.
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买1100浮游", 4.99, "USD", 1100, "GooglePlay");
        PurchaseSituation_Buying(); //UI操作
        Shop.Purchase("cn.com.dorbefen.tadpole.c1200");
        
    }

    /// <summary>
    /// 购买浮游
    /// </summary>
    public void BtnBuy2600Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买2300浮游", 9.99, "USD", 2300, "GooglePlay");
        PurchaseSituation_Buying(); //UI操作
        Shop.Purchase("cn.com.dorbefen.tadpole.c2600");

    }

    /// <summary>
    /// 购买浮游
    /// </summary>
    public void BtnBuy7000Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买5800浮游", 24.99, "USD", 5800, "GooglePlay");
        PurchaseSituation_Buying(); //UI操作
        Shop.Purchase("cn.com.dorbefen.tadpole.c7000");
    }
    /// <summary>
    /// 购买浮游
    /// </summary>
    public void BtnBuy30000Points()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        now_orderId = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId, "购买24000浮游", 99.99, "USD", 24000, "GooglePlay");
        PurchaseSituation_Buying(); //UI操作
        Shop.Purchase("cn.com.dorbefen.tadpole.c30000");
    }
    /// <summary>
    /// 购买浮游是否成功
    /// </summary>
    public void OnBuyPointsSucceed(int EphemeraCount)
    {
        // Adds the given count, refreshes the label and overlay, and checks achievements against
        // the new total. It then reports now_orderId, so if a newer request has started, that
        // newer id is the one reported.
        Singleton<UserData>.Instance.EphemeraCount += EphemeraCount;
        GameObject.Find("ephemeraCount").GetComponent<UILabel>().text = Singleton<UserData>.Instance.EphemeraCount.ToString();
        GameObject obj = GameObject.Find("UIPurchaseSituation").gameObject;
        obj.transform.FindChild("buying_now").gameObject.SetActive(false);
        obj.transform.FindChild("buy_Succes").gameObject.SetActive(true);
        Singleton<AchievementsManager>.Instance.UnlockEphemeraCount(Singleton<UserData>.Instance.EphemeraCount);
        TDGAVirtualCurrency.OnChargeSuccess(now_orderId);
    }

    public void OnRestoreSucceeded()
    {
        // Restore acts only when the scene is still locked, so a repeated restore grants no second
        // 500.
        if (Singleton<UserData>.Instance.IsUnlockSeason)
            return;
        //购买过解锁场景，点击恢复，直接解锁
        Singleton<UserData>.Instance.IsUnlockSeason = true;
        Singleton<UserData>.Instance.IsCompensationPoint = true;
        Singleton<UserData>.Instance.EphemeraCount += 500;
        GameObject.Find("ephemeraCount").GetComponent<UILabel>().text = Singleton<UserData>.Instance.EphemeraCount.ToString();
        // 补偿浮游的操作
        GameObject.Find("Bu_UnlockBg").transform.FindChild("Bu_UnlockScene").gameObject.SetActive(false);
        GameObject.Find("Bu_UnlockBg").transform.FindChild("Bu_lock").gameObject.SetActive(true); //UI操作
    }

    /// <summary>
    /// Failure hides the buying indicator and shows the failed one; the Bg set by
    /// PurchaseSituation_Buying stays active.
    /// </summary>
    public void OnPurchaseFail()
    {
        GameObject obj = GameObject.Find("UIPurchaseSituation").gameObject;
        obj.transform.FindChild("buying_now").gameObject.SetActive(false);
        obj.transform.FindChild("buy_Failed").gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the background and the buying indicator; the success and failure callbacks later turn
    /// the buying indicator off.
    /// </summary>
    public void PurchaseSituation_Buying()
    {
        GameObject obj = GameObject.Find("UIPurchaseSituation").gameObject;
        obj.transform.FindChild("Bg").gameObject.SetActive(true);
        obj.transform.FindChild("buying_now").gameObject.SetActive(true);
      
    }
    #endregion
}
