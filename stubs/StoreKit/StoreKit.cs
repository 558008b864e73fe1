using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stand-in for the StoreKit plugin (the App Store's in-app purchase on iOS). No App Store stands
/// behind it: payments cannot be made, the product list is empty, and every purchase is answered
/// (on a later frame) as not paid through PlatformListener's recharge error callback. Only a test's own call to
/// SetAnswers changes these answers; nothing else does.
/// </summary>
public static class StoreKitBinding
{
    const string NotPaid = "{\"code\":-1,\"msg\":\"no app store\"}";

    static bool s_CanMakePayments;
    static string s_ProductData = "[]";
    static bool s_PurchaseSucceeds;

    /// <summary>
    /// The product identifiers asked to be bought so far, in order.
    /// </summary>
    public static readonly List<string> purchases = new List<string>();

    /// <summary>
    /// For tests only: whether payments can be made, the JSON array requestProductData answers,
    /// and whether a purchase is answered as paid (PlatformListener.OnRechargeSuccess).
    /// </summary>
    public static void SetAnswers(bool canMakePayments, string productData, bool purchaseSucceeds)
    {
        s_CanMakePayments = canMakePayments;
        s_ProductData = productData;
        s_PurchaseSucceeds = purchaseSucceeds;
    }

    public static bool canMakePayments()
    {
        return s_CanMakePayments;
    }

    /// <summary>
    /// A JSON array of products (productIdentifier, localizedTitle, price, GameCurrencyCount).
    /// </summary>
    public static string requestProductData(string productIdentifiers)
    {
        return s_ProductData;
    }

    public static void purchaseProduct(string productIdentifier, int quantity)
    {
        purchases.Add(productIdentifier);

        PlatformListener listener = PlatformListener.instance;
        if (listener == null)
        {
            return;
        }
        // The App Store answers later, as its callback does, never inside the purchase call.
        listener.StartCoroutine(Answer(listener, productIdentifier, s_PurchaseSucceeds));
    }

    static IEnumerator Answer(PlatformListener listener, string productIdentifier, bool paid)
    {
        yield return null;
        if (paid)
        {
            listener.OnRechargeSuccess("{\"code\":0,\"productId\":\"" + productIdentifier + "\"}");
        }
        else
        {
            listener.OnRechargeError(NotPaid);
        }
    }
}

public class StoreKitProduct
{
    public string productIdentifier;
    public string title;
    public string price;
    public string description;
    public string currencySymbol;
}
