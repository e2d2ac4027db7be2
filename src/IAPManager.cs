/*
 * Singleton Unity IAP store listener. Start registers two consumable packs and one non-consumable
 * pack from Balance and starts initialization; OnInitialized later stores the controller and
 * extension provider. The BuyPack methods start a purchase only once a controller is stored. The
 * store then calls ProcessPurchase, which credits crystals, raises CrystalsChanged and
 * AfterPurchasing, and for pack 3 also marks the player as paid.
 */
using System;
using CORE;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MultiSceneSingletonGameObject<IAPManager>, IStoreListener
{
    private ConfigurationBuilder m_builder;
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    public void Start()
    {
        m_builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        m_builder.AddProduct(Balance.Pack1Id, ProductType.Consumable);
        m_builder.AddProduct(Balance.Pack2Id, ProductType.Consumable);
        m_builder.AddProduct(Balance.Pack3Id, ProductType.NonConsumable);

        // Initialize is called only while IsInitialized is false.
        if (!IsInitialized())
        {
            UnityPurchasing.Initialize(this, m_builder);
        }
    }

    public bool IsInitialized()
    {
        // Both references are set together in OnInitialized; until then buying does nothing and
        // RestorePurchases returns early.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyPack1()
    {
        if (m_StoreController != null) {
            // Logs the store-localized price of the pack from the controller's catalog, then hands
            // the purchase to the store.
            Debug.Log("UNITY IAP: " + m_StoreController.products.WithID(Balance.Pack1Id).metadata.localizedPrice);
            m_StoreController.InitiatePurchase(Balance.Pack1Id);
        }
    }

    public void BuyPack2()
    {
        if (m_StoreController != null) {
            Debug.Log("UNITY IAP: " + m_StoreController.products.WithID(Balance.Pack2Id).metadata.localizedPrice);
            m_StoreController.InitiatePurchase(Balance.Pack2Id);
        }
    }

    public void BuyPack3()
    {
        if (m_StoreController != null) {
            Debug.Log("UNITY IAP: " + m_StoreController.products.WithID(Balance.Pack3Id).metadata.localizedPrice);
            m_StoreController.InitiatePurchase(Balance.Pack3Id);
        }
    }

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ids are compared ordinally, so case matters. An id that matches none of the three packs
        // credits nothing but is still returned as Complete.
        if (String.Equals(args.purchasedProduct.definition.id, Balance.Pack1Id, StringComparison.Ordinal))
        {
            // Crystals are added before the event fires, so handlers read the new total; the third
            // argument is the amount just added.
            PlayerData.Crystals += Balance.Pack1Crystals;
            ActionController.CrystalsChanged(PlayerData.Crystals, Balance.Pack1Crystals, "ShopPack1");
            // localizedPrice is a decimal and is cast to double for the event.
            ActionController.AfterPurchasing(args.purchasedProduct.definition.id, (double)args.purchasedProduct.metadata.localizedPrice, Balance.Pack1Crystals);
        }

        if (String.Equals(args.purchasedProduct.definition.id, Balance.Pack2Id, StringComparison.Ordinal))
        {
            PlayerData.Crystals += Balance.Pack2Crystals;
            ActionController.CrystalsChanged(PlayerData.Crystals, Balance.Pack2Crystals, "ShopPack2");
            ActionController.AfterPurchasing(args.purchasedProduct.definition.id, (double)args.purchasedProduct.metadata.localizedPrice, Balance.Pack2Crystals);
        }
        
        if (String.Equals(args.purchasedProduct.definition.id, Balance.Pack3Id, StringComparison.Ordinal))
        {
            PlayerData.Crystals += Balance.Pack3Crystals;
            ActionController.CrystalsChanged(PlayerData.Crystals, Balance.Pack3Crystals, "ShopPack3");

            // Only pack 3 also sets IsPaid and notifies ADSManager, before AfterPurchasing is
            // raised.
            PlayerData.IsPaid = true;
            ADSManager.Action_IsPayer();
            
            ActionController.AfterPurchasing(args.purchasedProduct.definition.id, (double)args.purchasedProduct.metadata.localizedPrice, Balance.Pack3Crystals);
        }

        // Complete tells Unity IAP the purchase is finished, so the store does not deliver it
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    #endregion

    public void RestorePurchases() 
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is done only on iOS and macOS; other platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback receives only a success flag; restored purchases come back through
            // ProcessPurchase.
            apple.RestoreTransactions(
                result =>
                {
                    Debug.Log("RestorePurchases continuing: " + result +
                              ". If no further messages, no purchases available to restore.");
                });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
}
