using UnityEngine;

/// <summary>
/// In-app purchases through the store: buying and restoring the no-ads product.
/// </summary>
public class UnityIAP : MonoBehaviour
{
    //Implements Singleton
    public static UnityIAP instance = null;

    void Awake()
    {
        instance = this;
    }

    public void BuyItem(string productId)
    {
        if (Billing.Store.Buy(productId))
        {
            OnPurchased(productId);
        }
        else
        {
            Debug.Log("Purchase failed: " + productId + " was not bought");
        }
    }

    public void RestorePurchase()
    {
        bool restored = false;
        foreach (string productId in Billing.Store.Restore())
        {
            restored |= OnPurchased(productId);
        }
        if (!restored)
        {
            Debug.Log("Restore: nothing was restored");
        }
    }

    // Only the no-ads product is sold, so it is the only one acted on.
    bool OnPurchased(string productId)
    {
        if (productId != SocialValue.iap_item_name0)
        {
            return false;
        }
        GameManager.instance.OnSuccessfulPurchase();
        return true;
    }
}
