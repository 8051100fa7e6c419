using System.Collections.Generic;
using UnityEngine;
using Billing;

/**
* The InAppPurchaseValidator sells and restores the game's in-app products through the platform's
* billing service. It counts only the purchases the store reports: GetNumberPurchased is 0 until the
* store has said that the user owns the product. The store's answers are delivered from Update.
*/
public class InAppPurchaseValidator : InAppPurchaseValidatorBase
{
    /**
    * The products of the game.
    */
    public enum InAppPurchaseID_e
    {
        IAP_LST_UNLOCK_FULL         // Unlocks the full game
    }

    private static InAppPurchaseValidator s_instance;

    /**
    * Returns the validator, creating its scene object on first use.
    */
    public static InAppPurchaseValidator S_Instance()
    {
        if (s_instance == null)
        {
            GameObject go = new GameObject("InAppPurchaseValidator");
            s_instance = go.AddComponent<InAppPurchaseValidator>();
            DontDestroyOnLoad(go);
        }
        return s_instance;
    }

    /**
    * Returns the store's product id of a product.
    */
    public static string GetProductId(InAppPurchaseID_e id)
    {
        switch (id)
        {
            case InAppPurchaseID_e.IAP_LST_UNLOCK_FULL:
                return "unlock_full_game";
        }
        return id.ToString().ToLower();
    }

    void Update()
    {
        // Delivers the store's answers that have arrived
        BillingStore.Update(Time.deltaTime);
    }

    public override void Setup(OnFirstTimeSetupComplete onComplete, OnFirstTimeSetupFail onFail)
    {
        Utilities.Log("InAppPurchaseValidator Setup");
        BillingStore.StartSetup(delegate(BillingResponse response)
        {
            if (response == BillingResponse.OK)
            {
                m_bSetup = true;
                if (onComplete != null)
                    onComplete();
            }
            else
            {
                Utilities.Log("InAppPurchaseValidator setup failed: " + response);
                if (onFail != null)
                    onFail();
            }
        });
    }

    public override void RestoreTransactions(OnFirstTimeSetupComplete onComplete, OnFirstTimeSetupFail onFail)
    {
        Utilities.Log("InAppPurchaseValidator RestoreTransactions");
        BillingStore.QueryPurchases(delegate(BillingResponse response, List<string> owned)
        {
            if (response == BillingResponse.OK)
            {
                m_purchased.Clear();
                for (int i = 0; i < owned.Count; i++)
                    addPurchase(owned[i]);
                if (onComplete != null)
                    onComplete();
            }
            else
            {
                Utilities.Log("InAppPurchaseValidator restore failed: " + response);
                if (onFail != null)
                    onFail();
            }
        });
    }

    /**
    * Asks the store to sell a product and reports how it ended.
    */
    public void PurchaseThing(InAppPurchaseID_e id, OnPurchaseResult onResult)
    {
        string productId = GetProductId(id);
        Utilities.Log("InAppPurchaseValidator PurchaseThing " + productId);

        if (!m_bSetup)
        {
            // Without a store connection nothing can be bought: connect first, then buy
            Setup(delegate { PurchaseThing(id, onResult); }, delegate
            {
                if (onResult != null)
                    onResult(InAppPurchaseResult_e.IAR_NO_CONNECT_TO_SERVERS);
            });
            return;
        }

        BillingStore.LaunchPurchaseFlow(productId, delegate(BillingResponse response)
        {
            InAppPurchaseResult_e result;
            switch (response)
            {
                case BillingResponse.OK:
                    addPurchase(productId);
                    result = InAppPurchaseResult_e.IAR_SUCCESS;
                    break;
                case BillingResponse.ITEM_ALREADY_OWNED:
                    if (!m_purchased.ContainsKey(productId))
                        addPurchase(productId);
                    result = InAppPurchaseResult_e.IAR_ALREADY_PURCHASED;
                    break;
                case BillingResponse.USER_CANCELED:
                    result = InAppPurchaseResult_e.IAR_USER_CANCELLED;
                    break;
                case BillingResponse.ITEM_UNAVAILABLE:
                case BillingResponse.ERROR:
                    result = InAppPurchaseResult_e.IAR_PRODUCT_NOT_VALIDATED;
                    break;
                default:
                    result = InAppPurchaseResult_e.IAR_NO_CONNECT_TO_SERVERS;
                    break;
            }
            Utilities.Log("InAppPurchaseValidator purchase result " + result);
            if (onResult != null)
                onResult(result);
        });
    }

    /**
    * Returns how many of a product the store has reported the user owns.
    */
    public int GetNumberPurchased(InAppPurchaseID_e id)
    {
        int count;
        if (m_purchased.TryGetValue(GetProductId(id), out count))
            return count;
        return 0;
    }

    private void addPurchase(string productId)
    {
        int count;
        m_purchased.TryGetValue(productId, out count);
        m_purchased[productId] = count + 1;
    }

    private Dictionary<string, int> m_purchased = new Dictionary<string, int>();    // Product id -> number owned
}
