/*
 * Sets up Unity In-App Purchasing with one non-consumable product, starts purchases and restores,
 * and reacts to the store's asynchronous callbacks. Start looks up the shared general and sound
 * components and initializes purchasing once. Because the controller and extension provider are
 * static, a later instance reuses them. OnInitialized stores both and writes the product's
 * localized price into general1.pdata for display. Buy calls go through BuyProductID, which needs
 * a finished initialization; the store then answers through ProcessPurchase, which unlocks the
 * full version, or OnPurchaseFailed, which only logs.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


/// <summary>
/// All-in-one Purchaser prefabを使わないバージョン
/// 非消費型に対応
/// </summary>
public class iap_controler : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Both components are looked up on the main_controler object in Start and must exist before
    /// OnInitialized or ProcessPurchase run, since those dereference them.
    /// </summary>
    private general general1;
    private sound sound1;

    // これら商品idはAppleとGoogleの管理ページでのidと一致させてください
    static string PRODUCT_CONSUMABLE1  = "no"; //"アンドロイド消費型課金テスト";
    /// <summary>
    /// The only product ID registered with the builder; the consumable and subscription IDs are
    /// compared in ProcessPurchase but never added.
    /// </summary>
    static string PRODUCT_NON_CONSUMABLE1 = "fullversion1"; //"フルバージョンアップ、ニコイチ解除";

    // IAP Extensions
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


    private static Action<bool> bn;


    static string kProductIDSubscription = "no";//"サブスクリプション定期購入";

    // Apple App StoreのサブスクリプションのProduct IDは、Google Playストアに登録したProduct IDと同じ名前にしなければならない。
    // また、リストを作成する順番も、それぞれのストアで同じにする必要がある

    void Start()
    {
        general1 = GameObject.Find("main_controler").GetComponent<general>();
        sound1 = GameObject.Find("main_controler").GetComponent<sound>();

        // IAP 初期化確認
        if (m_StoreController == null)
        {
            // Skipped when an earlier instance already received the static controller, so
            // initialization is not repeated.
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        // ★Google Playの受領書検証用の公開鍵を設定
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // 非消費型購入商品を登録
        // IDS() のパラメータは、Apple App Store / Google Play ストアでの商品ID
        var ids = new IDs();
        // The store-specific IDs differ per store; ids maps each of them to the one generic ID, so
        // the rest of the code only uses PRODUCT_NON_CONSUMABLE1.
        ids.Add("fullversion1", new string[] { AppleAppStore.Name });
        ids.Add("ukiyo.fullversion1", new string[] { GooglePlay.Name });

        // Only this product is defined, so products.all holds one entry, which OnInitialized reads
        // as index 0.
        builder.AddProduct(PRODUCT_NON_CONSUMABLE1, ProductType.NonConsumable, ids);

        // UnityPurchasingの初期化
        UnityPurchasing.Initialize(this, builder);
    }

    // IAPの初期化が成功しているか
    private bool IsInitialized()
    {
        // Both statics are set together, only in OnInitialized, so they are either both null or
        // both set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // IAP 消費型商品の購入
    public void BuyConsumable()
    {
        // 商品の購入
        BuyProductID(PRODUCT_CONSUMABLE1);
    }

    // IAP 非消費型商品の購入
    public void BuyNonConsumable()
    {
        // 商品の購入
        BuyProductID(PRODUCT_NON_CONSUMABLE1);
    }

    // IAP 定期購読商品の購入
    public void BuySubscription()
    {
        // 商品の購入
        BuyProductID(kProductIDSubscription);
    }

    // IAPの購入処理
    public void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                // IDs never added to the builder have no product here, so BuyConsumable and
                // BuySubscription end in the not-found log branch.
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("非同期で購入処理: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ...購入処理の失敗を報告
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ... 
            else
            {
                // ...まだIAP Serviceが初期化されていないので、購入処理を実行できず失敗を報告
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            // ネットワーク接続が悪かったり、その他の理由で購入処理中に例外が発生する可能性はゼロではない
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // IAPのリストア処理
    public void RestorePurchases()
    {
        // Restore needs the extension provider, which exists only after OnInitialized.
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        
        // リストアの処理は各OS毎に行う。なので、OSを判別する

        // App Store (iOS/macOS)
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Only Apple platforms restore explicitly; restored transactions arrive again through
            // ProcessPurchase, which re-applies set_fullversion.
            Debug.Log("■リストア開始　RestorePurchases started ...");

            // IAP拡張を取得する
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // ...RestoreTransactions()を呼び出す
            apple.RestoreTransactions(
                (result) =>
                {
                    // 不足している商品の付与はProcessPurchaseで行われる
                    Debug.Log("■リストア結果 RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
        }
        // ...その他の環境はリストア不要
        else
        {
            Debug.Log("■リストア失敗 RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // IAPの初期化成功時に呼び出し
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // ...controllerと拡張を保存
        Debug.Log("■iap初期化成功");

        // Saving these makes IsInitialized true for every later call, also on other instances. The
        // price line after this assumes the single registered product and a general1 already found
        // in Start.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        //画面に価格を表示する
        general1.pdata.iap_price1 = controller.products.all[0].metadata.localizedPriceString;
    }

    /// <summary>
    /// Only logged; m_StoreController stays null, so Buy and Restore calls keep reporting not
    /// initialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("■iap初期化失敗 OnInitializeFailed InitializationFailureReason:" + error);
    }

    // IAP 購入の実行後、処理の要求があります。
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_CONSUMABLE1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("■消費型　購入成功. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // 非消費型商品を購入したら
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NON_CONSUMABLE1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("■非消費型　購入成功　ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


            // Unlocks the full version through general and plays the coin sound; this also runs
            // for purchases re-delivered by a restore.
            general1.set_fullversion();
            sound1.PlaySound(se_name.COIN);

        }
        // 定期購読商品を購入したら
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {


            Debug.Log(string.Format("■ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        }
        // おかしな処理が実行されたとき
        else
        {
            // Every branch, this one included, falls through to return Complete, which tells the
            // store the purchase is fully handled so it is not delivered again.
            Debug.Log(string.Format("■ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }


        // 商品が購入されようとしたことをストアに知らせる
        return PurchaseProcessingResult.Complete;
    }

    // IAP 購入が失敗した場合の処理
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("■OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    }
